/*
 * Wraps one batch as a bindable list row. Refresh stores the batch's current execution in Exec and
 * the job execution at its current index in JobExec. It then raises PropertyChanged for each
 * derived property, so bound views re-read them all. Each derived property is computed on read
 * from Exec, JobExec or the batch itself, so values that depend on Exec or JobExec are only as
 * current as the last Refresh. A null Exec means no run is in progress, and most properties then
 * fall back to "N/A", empty text, 0 or false.
 */
namespace Bamboo
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Microsoft.CSharp.RuntimeBinder;

    public class UIBat : UIItem<BambooData.Batch>
    {
        /// <summary>
        /// The Current Executing Batch
        /// </summary>
        public BambooData.BatchExecution Exec;

        /// <summary>
        /// The Current Executing Job
        /// </summary>
        public BambooData.JobExecution JobExec;

        /// <summary>
        /// Runs Refresh once at construction; if Item is not set yet, Exec and JobExec both become
        /// null.
        /// </summary>
        public UIBat()
        {
            Refresh();
        }

        /// <summary>
        /// Status text for the latest history entry, used by LastRunText. An error with code 30012
        /// shows the stored error text as it is. Any other error shows "Terminated" when there is
        /// no text and "Terminated with error" otherwise, without the text itself. Statuses not
        /// listed give "-".
        /// </summary>
        public string GetStatusText(BambooData.ExecutionStatus status, int errorCode, string errorText)
        {
            switch (status)
            {
                case BambooData.ExecutionStatus.EXECSTATUS_READY:
                    return "Ready";
                case BambooData.ExecutionStatus.EXECSTATUS_ANALYZING:
                    return "Analyzing";
                case BambooData.ExecutionStatus.EXECSTATUS_ANALYZED:
                    return "Analyze Finished";
                case BambooData.ExecutionStatus.EXECSTATUS_RUNNING:
                    return "Running";
                case BambooData.ExecutionStatus.EXECSTATUS_RUNNED:
                    return "Run Finished";
                case BambooData.ExecutionStatus.EXECSTATUS_POSTCMD:
                    return "Running External Command";
                case BambooData.ExecutionStatus.EXECSTATUS_ERROR:
                    // Code 30012 is the one error whose stored text becomes the status itself.
                    if (errorCode == 30012)
                    {
                        return errorText;
                    }
                    else if ((errorText == null) || (errorText == ""))
                    {
                        return "Terminated";
                    }
                    else
                    {
                        return "Terminated with error";
                    }
                case BambooData.ExecutionStatus.EXECSTATUS_ABORTED:
                    return "Aborted by user";
                case BambooData.ExecutionStatus.EXECSTATUS_COMPLETED:
                    return "Completed";
            }

            return "-";
        }

        /// <summary>
        /// A null exec id from history means the batch never ran, and the status is then not
        /// consulted. Otherwise the time range and the status text are joined by four spaces; a
        /// completed run gives the LastRunTimeText value, four spaces, then "Completed".
        /// </summary>
        public string LastRunText
        {
            get
            {
                BambooData.ExecutionStatus status = Item.GetLatestHistoryStatus();
                int errorCode = Item.GetLatestHistoryErrorCode();
                string errorText = Item.GetLatestHistoryError();
                string execId = Item.GetLatestHistoryExecId();

                if (execId == null)
                {
                    return "(No run history)";
                }
                else
                {
                    return LastRunTimeText + "    " + GetStatusText(status, errorCode, errorText);
                }
            }
        }

        /// <summary>
        /// An end time in year 1900 or earlier is treated as no end yet, so only the start is
        /// shown. Otherwise the end date is added only when the run ended on a different calendar
        /// day than it started. Times use the 12-hour "hh:mmtt" pattern, so 9:05 PM shows as
        /// 09:05PM in an English culture, and dates follow the current culture's short format.
        /// </summary>
        public string LastRunTimeText
        {
            get
            {
                DateTime startTime = Item.GetLatestHistoryStartTime();
                DateTime endTime = Item.GetLatestHistoryEndTime();

                if (endTime.Year <= 1900)
                {
                    return "Started at " + startTime.ToShortDateString() + " " + startTime.ToString("hh:mmtt");
                }
                else
                {
                    return startTime.ToShortDateString() + " " + startTime.ToString("hh:mmtt") 
                        + " - " + (startTime.Date == endTime.Date ? "" : endTime.ToShortDateString() + " ") + endTime.ToString("hh:mmtt");
                }
            }
        }

        /// <summary>
        /// CurrentIndex is zero-based, so one is added for display: index 1 in a batch of three
        /// jobs shows "2 / 3". The total counts the batch's JobIds, not the execution's entries.
        /// </summary>
        public string JobProgress
        {
            get
            {
                if (Exec == null)
                {
                    return "N/A";
                }
                else
                {
                    int idx = Exec.CurrentIndex + 1;
                    return idx.ToString() + " / " + Item.JobIds.Count.ToString();
                }
            }
        }

        /// <summary>
        /// While running, the name of the stored JobExec is shown. In any other status, the
        /// completion text appears only when the index is on the last job (for example CurrentIndex
        /// 2 with three jobs); otherwise the result is "N/A".
        /// </summary>
        public string CurrentJobDesc
        {
            get
            {
                if (Exec == null)
                {
                    return "N/A";
                }
                else if (Exec.Status == BambooData.ExecutionStatus.EXECSTATUS_RUNNING)
                {
                    if (JobExec == null)
                    {
                        return "N/A";
                    }
                    else
                    {
                        return JobExec.Name;
                    }
                }
                else
                {
                    if (Exec.CurrentIndex + 1 == Item.JobIds.Count)
                    {
                        return "~All Folder Pair Runs Completed~";
                    }
                    else
                    {
                        return "N/A";
                    }
                }
            }
        }

        /// <summary>
        /// Same status list as ExecStatusText, but for the current job. Analyzing uses the job's
        /// own StatusDesc when it is not empty. Error code 30012 shows LastError alone, and any
        /// other error wraps it in "Error Occurred (...)". An unlisted status shows its enum value.
        /// </summary>
        public string CurrentJobStatus
        {
            get
            {
                if (JobExec == null)
                {
                    return "";
                }
                else
                {
                    switch (JobExec.Status)
                    {
                        case BambooData.ExecutionStatus.EXECSTATUS_READY:
                            return "Ready";
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZING:
                            return (JobExec.StatusDesc != "" ? JobExec.StatusDesc : "Analyzing (This could take minutes for large folders.)");
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZED:
                            return "Analyze Finished";
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNING:
                            return "Running";
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNED:
                            return "Run Finished";
                        case BambooData.ExecutionStatus.EXECSTATUS_ABORTED:
                            return "Aborted By User";
                        case BambooData.ExecutionStatus.EXECSTATUS_ERROR:
                            return ((JobExec.LastErrorCode == 30012) ? JobExec.LastError : "Error Occurred (" + JobExec.LastError + ")");
                        case BambooData.ExecutionStatus.EXECSTATUS_POSTCMD:
                            return "Running External Command";
                        case BambooData.ExecutionStatus.EXECSTATUS_COMPLETED:
                            return "Completed";
                        default:
                            return "Unknown Execution Status: " + JobExec.Status;
                    }
                }
            }
        }

        /// <summary>
        /// Percentage: the execution's own value while running, after running and during the
        /// external command; a fixed 100 when completed; and 0 in every other case, including
        /// errors and aborts.
        /// </summary>
        public short Progress
        {
            get
            {
                if (Exec == null)
                {
                    return 0;
                }
                else
                {
                    switch (Exec.Status)
                    {
                        case BambooData.ExecutionStatus.EXECSTATUS_READY:
                            return 0;
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZING:
                            return 0;
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZED:
                            return 0;
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNING:
                            return Exec.ProgressPercentage;
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNED:
                            return Exec.ProgressPercentage;
                        case BambooData.ExecutionStatus.EXECSTATUS_ABORTED:
                            return 0;
                        case BambooData.ExecutionStatus.EXECSTATUS_ERROR:
                            return 0;
                        case BambooData.ExecutionStatus.EXECSTATUS_POSTCMD:
                            return Exec.ProgressPercentage;
                        case BambooData.ExecutionStatus.EXECSTATUS_COMPLETED:
                            return 100;
                        default:
                            return 0;
                    }
                }
            }
        }

        /// <summary>
        /// True only while analyzing or just analyzed; Progress returns 0 in both of those states.
        /// </summary>
        public bool IsProgressIndeterminate
        {
            get
            {
                if (Exec == null)
                {
                    return false;
                }
                else
                {
                    switch (Exec.Status)
                    {
                        case BambooData.ExecutionStatus.EXECSTATUS_READY:
                            return false;
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZING:
                            return true;
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZED:
                            return true;
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNING:
                            return false;
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNED:
                            return false;
                        case BambooData.ExecutionStatus.EXECSTATUS_ABORTED:
                            return false;
                        case BambooData.ExecutionStatus.EXECSTATUS_ERROR:
                            return false;
                        case BambooData.ExecutionStatus.EXECSTATUS_POSTCMD:
                            return false;
                        case BambooData.ExecutionStatus.EXECSTATUS_COMPLETED:
                            return false;
                        default:
                            return false;
                    }
                }
            }
        }

        /// <summary>
        /// True for the analyzing, analyzed, running, run-finished and external-command statuses,
        /// but cleared when the execution is pending. Example: RUNNING with PauseState PENDING
        /// gives false.
        /// </summary>
        public bool Waiting
        {
            get
            {
                if (Exec == null)
                {
                    return false;
                }
                else
                {
                    bool b = false;
                    switch (Exec.Status)
                    {
                        case BambooData.ExecutionStatus.EXECSTATUS_READY:
                            b = false;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZING:
                            b = true;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZED:
                            b = true;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNING:
                            b = true;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNED:
                            b = true;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_ABORTED:
                            b = false;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_ERROR:
                            b = false;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_POSTCMD:
                            b = true;
                            break;
                        case BambooData.ExecutionStatus.EXECSTATUS_COMPLETED:
                            b = false;
                            break;
                        default:
                            b = false;
                            break;
                    }

                    return b && (Exec.PauseState != BambooData.ExecutionPauseState.EXECPAUSE_PENDING);
                }
            }
        }

        /// <summary>
        /// Running is offered only when no execution is current, whatever its status.
        /// </summary>
        public bool IsRunReady
        {
            get
            {
                return Exec == null;
            }
        }

        /// <summary>
        /// Any pause state other than NONE and PENDING counts as paused, for example PAUSED_MANUAL
        /// or PAUSED_ALERT.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                if (Exec == null)
                {
                    return false;
                }
                else
                {
                    return (Exec.PauseState != BambooData.ExecutionPauseState.EXECPAUSE_NONE) && (Exec.PauseState != BambooData.ExecutionPauseState.EXECPAUSE_PENDING);
                }
            }
        }

        /// <summary>
        /// Requires RUNNING status and no pause; a PENDING execution is not counted as paused, so
        /// it still qualifies while running.
        /// </summary>
        public bool IsPauseReady
        {
            get
            {
                if (Exec == null)
                {
                    return false;
                }
                else
                {
                    return (Exec.Status == BambooData.ExecutionStatus.EXECSTATUS_RUNNING) && !IsPaused;
                }
            }
        }

        /// <summary>
        /// Read straight from the batch rather than the execution; Refresh raises it too, so
        /// schedule commands that refresh the row update it.
        /// </summary>
        public bool IsScheduled
        {
            get
            {
                return Item.Scheduled;
            }
        }

        /// <summary>
        /// Differs from GetStatusText: it reads the live execution, includes the error text in
        /// "Error Occurred (...)" unless the code is 30012, and shows an unknown status by its enum
        /// value rather than "-".
        /// </summary>
        public string ExecStatusText
        {
            get
            {
                if (Exec == null)
                {
                    return "";
                }
                else
                {
                    switch (Exec.Status)
                    {
                        case BambooData.ExecutionStatus.EXECSTATUS_READY:
                            return "Ready";
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZING:
                            return "Analyzing";
                        case BambooData.ExecutionStatus.EXECSTATUS_ANALYZED:
                            return "Analyze Finished";
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNING:
                            return "Running";
                        case BambooData.ExecutionStatus.EXECSTATUS_RUNNED:
                            return "Run Finished";
                        case BambooData.ExecutionStatus.EXECSTATUS_ABORTED:
                            return "Aborted By User";
                        case BambooData.ExecutionStatus.EXECSTATUS_ERROR:
                            return ((Exec.LastErrorCode == 30012) ? Exec.LastError : "Error Occurred (" + Exec.LastError + ")");
                        case BambooData.ExecutionStatus.EXECSTATUS_POSTCMD:
                            return "Running External Command";
                        case BambooData.ExecutionStatus.EXECSTATUS_COMPLETED:
                            return "Completed";
                        default:
                            return "Unknown Status: " + Exec.Status;
                    }
                }
            }
        }

        /// <summary>
        /// Parenthesised note about the pause state; NONE and any unlisted pause state give an
        /// empty string.
        /// </summary>
        public string ExecPauseText
        {
            get
            {
                if (Exec == null)
                {
                    return "";
                }
                else
                {
                    switch (Exec.PauseState)
                    {
                        case BambooData.ExecutionPauseState.EXECPAUSE_PAUSED_MANUAL:
                            return "(Paused by user)";
                        case BambooData.ExecutionPauseState.EXECPAUSE_PAUSED_ALERT:
                            return "(Paused - There are alerts to be acknowleged)";
                        case BambooData.ExecutionPauseState.EXECPAUSE_PAUSED_UNRESOLVE:
                            return "(Paused - There are conflicts to be resolved)";
                        case BambooData.ExecutionPauseState.EXECPAUSE_PAUSED_OPTION:
                            return "(Paused after analyze)";
                        case BambooData.ExecutionPauseState.EXECPAUSE_PENDING:
                            return "(Waiting.  Running will start when another running Folder Pair finished)";
                        default:
                            return "";
                    }
                }
            }
        }

        /// <summary>
        /// The result includes a leading " - " separator, for example " - 42%".
        /// </summary>
        public string ExecProgressText
        {
            get
            {
                if (Exec == null)
                {
                    return "";
                }
                else
                {
                    return " - " + Exec.ProgressPercentage.ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Zero counts show "-", and other counts use the "0,0" pattern with the culture's group
        /// separator; 0 processed of 1500 shows "- / 1,500" in an English culture.
        /// </summary>
        public string JobEntryProgress
        {
            get
            {
                if (JobExec == null)
                {
                    return "";
                }
                else
                {
                    return ((JobExec.EntryProcessed != 0) ? JobExec.EntryProcessed.ToString("0,0") : "-")
                        + " / "
                        + ((JobExec.EntryTotal != 0) ? JobExec.EntryTotal.ToString("0,0") : "-");
                }
            }
        }

        /// <summary>
        /// Returns the job execution's preformatted byte progress text unchanged, or empty text
        /// when no job is current.
        /// </summary>
        public string JobByteProgress
        {
            get
            {
                if (JobExec == null)
                {
                    return "";
                }
                else
                {
                    return JobExec.ByteProgressStr;
                }
            }
        }

        /// <summary>
        /// Hides the status when there is no execution or when it is still READY.
        /// </summary>
        public bool ShowExecStatus
        {
            get
            {
                return (Exec != null) && (Exec.Status != BambooData.ExecutionStatus.EXECSTATUS_READY);
            }
        }

        /// <summary>
        /// Re-reads the current execution from the batch. The job execution is looked up only when
        /// CurrentIndex lies between 0 and JobIds.Count - 1, so an index of -1, or one at or past
        /// the job count, leaves JobExec null.
        /// </summary>
        public override void Refresh()
        {
            if (Item != null)
            {
                // Exec is replaced on every Refresh, so it matches CurrentExecution as of the last
                // call.
                Exec = Item.CurrentExecution;
                if (Exec != null)
                {
                    if ((Exec.CurrentIndex >= 0) && (Exec.CurrentIndex < Item.JobIds.Count))
                    {
                        // Indexing the execution gives the job execution at that position in the
                        // batch's run.
                        JobExec = Exec[Exec.CurrentIndex];
                    }
                    else
                    {
                        JobExec = null;
                    }
                }
                else
                {
                    JobExec = null;
                }
            }
            else
            {
                Exec = null;
                JobExec = null;
            }

            // Each derived property defined in this class is raised by name here; a new derived
            // property must be added to this list, or bound views will not update after a Refresh.
            base.Refresh();
            RaisePropertyChanged("LastRunText");
            RaisePropertyChanged("LastRunTimeText");
            RaisePropertyChanged("ExecStatusText");
            RaisePropertyChanged("ShowExecStatus");
            RaisePropertyChanged("JobEntryProgress");
            RaisePropertyChanged("JobByteProgress");
            RaisePropertyChanged("JobProgress");
            RaisePropertyChanged("CurrentJobDesc");
            RaisePropertyChanged("CurrentJobStatus");
            RaisePropertyChanged("IsProgressIndeterminate");
            RaisePropertyChanged("Progress");
            RaisePropertyChanged("Waiting");
            RaisePropertyChanged("IsRunReady");
            RaisePropertyChanged("IsPauseReady");
            RaisePropertyChanged("IsPaused");
            RaisePropertyChanged("ExecProgressText");
            RaisePropertyChanged("ExecPauseText");
            RaisePropertyChanged("IsScheduled");
        }
    }
}
