/*
 * Builds UIBat rows over hand-made batches and checks the texts and flags the row derives from run
 * status, pause state and CurrentIndex. It also checks that Refresh announces the detail
 * properties through PropertyChanged.
 */
using System.Collections.Generic;
using Bamboo;
using BambooData;
using Xunit;

namespace Bamboo.Tests
{
    /// <summary>
    /// A batch row over a run whose state the test sets, as the engine would while it runs.
    /// </summary>
    public class UIBatTests
    {
        /// <summary>
        /// Both job executions get the batch run's status. ProgressPercentage is fixed at 40, so
        /// the tests can tell the raw value from the values a status forces. currentIndex is
        /// zero-based and defaults to the first job.
        /// </summary>
        private static UIBat Row(ExecutionStatus status, ExecutionPauseState pause, int currentIndex = 0)
        {
            Batch bat = new Batch { Name = "Batch" };
            bat.JobIds.Add("1");
            bat.JobIds.Add("2");
            BatchExecution exec = new BatchExecution { Id = "9", Status = status, PauseState = pause, CurrentIndex = currentIndex, ProgressPercentage = 40 };
            exec.JobExecutions.Add(new JobExecution { Id = "10", Name = "First pair", Status = status });
            exec.JobExecutions.Add(new JobExecution { Id = "11", Name = "Second pair", Status = status });
            bat.CurrentExecution = exec;
            return new UIBat { Item = bat };
        }

        [Fact]
        public void ErrorTextsDependOnCodeAndText()
        {
            UIBat row = new UIBat();

            // With code 30012 the message is returned as given. With code 5, an empty or null text
            // gives "Terminated" and any other text gives "Terminated with error", so whether the
            // text is present, not what it says, picks the result.
            Assert.Equal("Number of Folder Pairs exceeds the limit", row.GetStatusText(ExecutionStatus.EXECSTATUS_ERROR, 30012, "Number of Folder Pairs exceeds the limit"));
            Assert.Equal("Terminated", row.GetStatusText(ExecutionStatus.EXECSTATUS_ERROR, 5, ""));
            Assert.Equal("Terminated", row.GetStatusText(ExecutionStatus.EXECSTATUS_ERROR, 5, null));
            Assert.Equal("Terminated with error", row.GetStatusText(ExecutionStatus.EXECSTATUS_ERROR, 5, "Disk full"));
        }

        [Fact]
        public void CurrentPairRowsCountFromOne()
        {
            // Index 1 is the second of two jobs, shown as "2 / 2" with that job's name. No entry
            // counts are set, so entry progress shows "- / -".
            UIBat running = Row(ExecutionStatus.EXECSTATUS_RUNNING, ExecutionPauseState.EXECPAUSE_NONE, 1);
            Assert.Equal("2 / 2", running.JobProgress);
            Assert.Equal("Second pair", running.CurrentJobDesc);
            Assert.Equal("- / -", running.JobEntryProgress);

            // A completed run at the last index reports all pairs completed, while index 0 gives
            // "N/A".
            UIBat finished = Row(ExecutionStatus.EXECSTATUS_COMPLETED, ExecutionPauseState.EXECPAUSE_NONE, 1);
            Assert.Equal("~All Folder Pair Runs Completed~", finished.CurrentJobDesc);
            Assert.Equal("N/A", Row(ExecutionStatus.EXECSTATUS_COMPLETED, ExecutionPauseState.EXECPAUSE_NONE, 0).CurrentJobDesc);
        }

        [Fact]
        public void ProgressAndPauseLeaveOutAPendingRun()
        {
            // Waiting holds only while no pause is pending. IsPauseReady is true for no pause and
            // for a pending one, and false once the run is paused.
            UIBat running = Row(ExecutionStatus.EXECSTATUS_RUNNING, ExecutionPauseState.EXECPAUSE_NONE);
            Assert.Equal(40, running.Progress);
            Assert.True(running.Waiting);
            Assert.False(running.IsPaused);
            Assert.True(running.IsPauseReady);

            UIBat pending = Row(ExecutionStatus.EXECSTATUS_RUNNING, ExecutionPauseState.EXECPAUSE_PENDING);
            Assert.False(pending.Waiting);
            Assert.False(pending.IsPaused);
            Assert.True(pending.IsPauseReady);

            UIBat paused = Row(ExecutionStatus.EXECSTATUS_RUNNING, ExecutionPauseState.EXECPAUSE_PAUSED_MANUAL);
            Assert.True(paused.IsPaused);
            Assert.False(paused.IsPauseReady);

            // Completed forces 100 and error forces 0, whatever the stored 40.
            Assert.Equal(100, Row(ExecutionStatus.EXECSTATUS_COMPLETED, ExecutionPauseState.EXECPAUSE_NONE).Progress);
            Assert.Equal(0, Row(ExecutionStatus.EXECSTATUS_ERROR, ExecutionPauseState.EXECPAUSE_NONE).Progress);
        }

        [Fact]
        public void RefreshNotifiesTheBoundDetailRows()
        {
            UIBat row = Row(ExecutionStatus.EXECSTATUS_RUNNING, ExecutionPauseState.EXECPAUSE_NONE);
            List<string> raised = new List<string>();
            row.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            row.Refresh();

            // Subset only requires these names among those raised. Other names are allowed, and
            // the HashSet collapses repeats.
            Assert.Subset(new HashSet<string>(raised), new HashSet<string> { "JobProgress", "CurrentJobDesc", "CurrentJobStatus", "JobEntryProgress", "JobByteProgress" });
        }
    }
}
