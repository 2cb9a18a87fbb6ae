/*
 * Each test points the BAMBOO_DATA variable at a fresh temp folder, builds a BambooCore over it,
 * attaches handlers to its evtHandler that write into a shared Log, and then acts through the
 * core's DataFactory. Events may arrive on other threads, so each test polls the Log until enough
 * lines exist and then checks their exact order and contents. The batch-run test also checks the
 * copied file and the UIBat row built after the run. Because the variable is process-wide, tests
 * must not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bamboo;
using BambooData;
using Xunit;

// Every core reads its data folder from BAMBOO_DATA, which is process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bamboo.Tests
{
    public class EngineEventTests
    {
        /// <summary>
        /// The variable has to be set before the constructor runs. Each call gives the new core an
        /// empty folder, so no test sees jobs or batches saved by another.
        /// </summary>
        private static BambooCore NewCore()
        {
            Environment.SetEnvironmentVariable("BAMBOO_DATA", NewFolder());
            return new BambooCore();
        }

        private static string NewFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, so every folder is unique under
            // one bamboo-tests parent in the temp directory; nothing here deletes these folders.
            string dir = Path.Combine(Path.GetTempPath(), "bamboo-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Collects what the core's EvtHander raises, from whatever thread raises it.</summary>
        private class Log
        {
            private readonly List<string> lines = new List<string>();

            public void Add(string line)
            {
                lock (lines) lines.Add(line);
            }

            /// <summary>
            /// Checks the predicate every 20 ms for up to 30 s, always under the lock, and returns
            /// a copy so events raised later cannot change what the test asserts on. On timeout,
            /// the exception message lists the lines that did arrive.
            /// </summary>
            public List<string> WaitFor(Func<List<string>, bool> done)
            {
                DateTime end = DateTime.Now.AddSeconds(30);
                while (DateTime.Now < end)
                {
                    lock (lines)
                        if (done(lines)) return lines.ToList();
                    Thread.Sleep(20);
                }
                lock (lines) throw new TimeoutException(string.Join("\n", lines));
            }
        }

        /// <summary>
        /// Expects the first save of an item to raise only Added and the second to raise only
        /// Saved. Deletes arrive in call order, so the batch delete comes before the job delete.
        /// </summary>
        [Fact]
        public void SavingAddingAndDeletingReachTheListsWithTheirIds()
        {
            BambooCore core = NewCore();
            Log log = new Log();
            // Handlers are attached before any action, so the first event cannot be missed.
            core.evtHandler.OnJobAdded += (s, e) => log.Add("JobAdded " + e.Param);
            core.evtHandler.OnJobSaved += (s, e) => log.Add("JobSaved " + e.Param);
            core.evtHandler.OnJobDeleted += (s, e) => log.Add("JobDeleted " + e.Param);
            core.evtHandler.OnBatAdded += (s, e) => log.Add("BatAdded " + e.Param);
            core.evtHandler.OnBatSaved += (s, e) => log.Add("BatSaved " + e.Param);
            core.evtHandler.OnBatDeleted += (s, e) => log.Add("BatDeleted " + e.Param);

            DataFactory f = core.BambooDataFactory;
            Job job = f.CreateJob();
            f.SaveJob(job);
            f.SaveJob(job);
            Batch bat = f.CreateBatch();
            f.SaveBatch(bat);
            f.SaveBatch(bat);
            f.DeleteBatch(bat);
            f.DeleteJob(job);

            // Waiting for at least six lines and then comparing exactly means a seventh event that
            // arrives before the copy is taken fails the test.
            List<string> lines = log.WaitFor(l => l.Count >= 6);
            Assert.Equal(new[] {
                "JobAdded " + job.Id, "JobSaved " + job.Id,
                "BatAdded " + bat.Id, "BatSaved " + bat.Id, "BatDeleted " + bat.Id,
                "JobDeleted " + job.Id }, lines);
        }

        /// <summary>
        /// Runs a one-job backup batch. Both BatExecChanged lines, the first and the last, must
        /// carry the batch id and the run id, and every line between them must be a status change
        /// for that single job.
        /// </summary>
        [Fact]
        public void BatchRunRaisesItsEventsInOrderAndItsRowShowsTheFinishedRun()
        {
            BambooCore core = NewCore();
            DataFactory f = core.BambooDataFactory;
            string loc1 = NewFolder(), loc2 = NewFolder();
            File.WriteAllText(Path.Combine(loc1, "a.txt"), "backed up");

            Job job = f.CreateJob();
            job.Name = "Pair";
            job.Options.Mode = Mode.Backup;
            job.Location1.Path = loc1;
            job.Location2.Path = loc2;
            f.SaveJob(job);
            Batch bat = f.CreateBatch();
            bat.Name = "Batch";
            bat.JobIds.Add(job.Id);
            f.SaveBatch(bat);

            // Attached only now, so none of the setup above is logged.
            Log log = new Log();
            core.evtHandler.OnBatExecChanged += (s, e) => log.Add("BatExecChanged " + e.Param1 + " " + e.Param2);
            core.evtHandler.OnBatJobExecStatusChanged += (s, e) => log.Add("BatJobExecStatusChanged " + e.Param1 + " " + e.Param2 + " " + e.Param3 + " " + e.Param4);

            // The run receives a clone of the batch's own exec options.
            f.RunBatch(bat.Id, f.CloneBatchExecOptions(bat.Id));
            // Exactly two BatExecChanged lines mark the start and the end of the run.
            List<string> lines = log.WaitFor(l => l.Count(x => x.StartsWith("BatExecChanged")) == 2);
            string execId = bat.GetLatestHistoryExecId();

            Assert.Equal("BatExecChanged " + bat.Id + " " + execId, lines.First());
            Assert.Equal("BatExecChanged " + bat.Id + " " + execId, lines.Last());
            // Drops the first and last lines. With 5 lines, Skip(1).Take(3) keeps indices 1 to 3.
            string[] jobEvents = lines.Skip(1).Take(lines.Count - 2).ToArray();
            Assert.NotEmpty(jobEvents);
            string jobExecId = job.GetLatestHistoryExecId();
            Assert.All(jobEvents, x => Assert.Equal("BatJobExecStatusChanged " + bat.Id + " " + execId + " " + job.Id + " " + jobExecId, x));
            Assert.Equal("backed up", File.ReadAllText(Path.Combine(loc2, "a.txt")));

            // After the run, Exec is null, so the row's text comes from the latest history entry.
            // It starts with the start date and a space, contains a " - " range, and LastRunText
            // adds four spaces and "Completed".
            UIBat row = new UIBat { Item = bat };
            Assert.Null(row.Exec);
            Assert.StartsWith(bat.GetLatestHistoryStartTime().ToShortDateString() + " ", row.LastRunTimeText);
            Assert.Contains(" - ", row.LastRunTimeText);
            Assert.Equal(row.LastRunTimeText + "    Completed", row.LastRunText);
        }

        [Fact]
        public void AboutShowsTheEngineUnlicensed()
        {
            // A core over an empty data folder reports FREE status.
            LicenseInfo info = NewCore().GetLicenseInfo();

            Assert.Equal("", info.Licensee);
            Assert.Equal(LicenseInfo.StatusEnum.FREE, info.Status);
        }
    }
}
