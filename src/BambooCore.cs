/*
 * Gathers the desktop front end's operations on folder pairs (jobs) and batches into one object.
 * It opens a CtrlSession, takes that session's DataFactory, and subscribes a shared EvtHander to
 * the factory's job, batch and execution events. Each public method either calls the DataFactory
 * directly or shows a modal WPF window. Otherwise it passes the owner window's handle from GetHWnd
 * into a Loader call such as GFN3 or GFN4. Most catch blocks report the factory's LastError in a
 * BambooMsgBox only when it is non-empty. The session entry SP0003 is shared state that records
 * which job editor was used last.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Diagnostics;

using BambooUIL;
using BambooAppControl;
using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Core class used for providing some common methods and data for all objects in Bamboo FreeSync,
    /// such as object such as BambooDataFactory, CtrlSession.
    /// </summary>
    public class BambooCore
    {
        /// <summary>
        /// Created in the constructor. The DataFactory below is read from it, and the job editor
        /// methods read and write its SP0003 entry.
        /// </summary>
        public CtrlSession BambooCtrlSession { get; private set;}
        /// <summary>
        /// Only the constructor assigns this, casting the session's DataFactory. Every data
        /// operation and event registration in this class goes through it.
        /// </summary>
        public DataFactory BambooDataFactory { get; private set; }
        /// <summary>
        /// Each read builds a new Loader, so two GFN or EFN calls in one method, as in RunJob, each
        /// use their own instance.
        /// </summary>
        private Loader BambooUIL { get { return new Loader(); } }
        /// <summary>
        /// The single handler object for every event type registered in the constructor. The
        /// dispatcher is given a method name on it for each type.
        /// </summary>
        public EvtHander evtHandler = new EvtHander();
        /// <summary>
        /// Maps each subscribed event type to the key string that RegisterLateBindHandler returned
        /// for it.
        /// </summary>
        private System.Collections.Generic.Dictionary<DataFactoryEvtType, string> evtKeys = new System.Collections.Generic.Dictionary<DataFactoryEvtType, string>();

        /// <summary>
        /// constructor
        /// </summary>
        public BambooCore()
        {
            // The session has to exist before the factory is read from it, and the factory before
            // any of the registrations below can run.
            BambooCtrlSession = new CtrlSession();
            BambooDataFactory = (DataFactory)BambooCtrlSession.DataFactory;

            // Each registration binds evtHandler by method name, here JobAdded, for one event type
            // and stores the returned key. Dictionary.Add throws ArgumentException if a type is
            // added twice, which would make construction fail.
            evtKeys.Add(DataFactoryEvtType.JOB_ADDED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobAdded", DataFactoryEvtType.JOB_ADDED));
            evtKeys.Add(DataFactoryEvtType.JOB_SAVED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobSaved", DataFactoryEvtType.JOB_SAVED));
            evtKeys.Add(DataFactoryEvtType.JOB_DELETED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobDeleted", DataFactoryEvtType.JOB_DELETED));

            // Batch lifecycle events follow the same pattern, with handler method names using the
            // Bat prefix rather than Batch.
            evtKeys.Add(DataFactoryEvtType.BATCH_ADDED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatAdded", DataFactoryEvtType.BATCH_ADDED));
            evtKeys.Add(DataFactoryEvtType.BATCH_SAVED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatSaved", DataFactoryEvtType.BATCH_SAVED));
            evtKeys.Add(DataFactoryEvtType.BATCH_DELETED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatDeleted", DataFactoryEvtType.BATCH_DELETED));

            // Execution events for single jobs cover a changed execution, status, pause state,
            // progress and analyze progress.
            evtKeys.Add(DataFactoryEvtType.JOB_EXEC_CHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobExecChanged", DataFactoryEvtType.JOB_EXEC_CHANGED));
            evtKeys.Add(DataFactoryEvtType.JOB_EXEC_STATUSCHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobExecStatusChanged", DataFactoryEvtType.JOB_EXEC_STATUSCHANGED));
            evtKeys.Add(DataFactoryEvtType.JOB_EXEC_PAUSECHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobExecPauseChanged", DataFactoryEvtType.JOB_EXEC_PAUSECHANGED));
            evtKeys.Add(DataFactoryEvtType.JOB_EXEC_PROGRESSED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobExecProgressed", DataFactoryEvtType.JOB_EXEC_PROGRESSED));
            evtKeys.Add(DataFactoryEvtType.JOB_EXEC_ANALYZE_PROGRESSED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "JobExecAnalyzeProgressed", DataFactoryEvtType.JOB_EXEC_ANALYZE_PROGRESSED));

            // Batch execution events. Analyze progress is registered here only for jobs and batch
            // jobs, not at batch level.
            evtKeys.Add(DataFactoryEvtType.BATCH_EXEC_CHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatExecChanged", DataFactoryEvtType.BATCH_EXEC_CHANGED));
            evtKeys.Add(DataFactoryEvtType.BATCH_EXEC_STATUSCHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatExecStatusChanged", DataFactoryEvtType.BATCH_EXEC_STATUSCHANGED));
            evtKeys.Add(DataFactoryEvtType.BATCH_EXEC_PAUSECHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatExecPauseChanged", DataFactoryEvtType.BATCH_EXEC_PAUSECHANGED));
            evtKeys.Add(DataFactoryEvtType.BATCH_EXEC_PROGRESSED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatExecProgressed", DataFactoryEvtType.BATCH_EXEC_PROGRESSED));

            // Events for jobs run as part of a batch, bound to the BatJob-prefixed handler
            // methods.
            evtKeys.Add(DataFactoryEvtType.BATCHJOB_EXEC_STATUSCHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatJobExecStatusChanged", DataFactoryEvtType.BATCHJOB_EXEC_STATUSCHANGED));
            evtKeys.Add(DataFactoryEvtType.BATCHJOB_EXEC_PAUSECHANGED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatJobExecPauseChanged", DataFactoryEvtType.BATCHJOB_EXEC_PAUSECHANGED));
            evtKeys.Add(DataFactoryEvtType.BATCHJOB_EXEC_PROGRESSED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatJobExecProgressed", DataFactoryEvtType.BATCHJOB_EXEC_PROGRESSED));
            evtKeys.Add(DataFactoryEvtType.BATCHJOB_EXEC_ANALYZE_PROGRESSED, BambooDataFactory.EventDispatcher.RegisterLateBindHandler(evtHandler, "BatJobExecAnalyzeProgressed", DataFactoryEvtType.BATCHJOB_EXEC_ANALYZE_PROGRESSED));
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~BambooCore()
        {
        }

        /// <summary>
        /// Turns a WPF window into the native handle that the Loader calls take as owner, narrowing
        /// the IntPtr to int. For a window whose handle has not been created yet,
        /// WindowInteropHelper.Handle is IntPtr.Zero, giving 0.
        /// </summary>
        public int GetHWnd(Window w)
        {
            WindowInteropHelper wih = new WindowInteropHelper(w);
            return (int)wih.Handle;
        }

        /// <summary>
        /// Passes the string to Process.Start as the file name of a new ProcessStartInfo. Any
        /// exception from Process.Start reaches the caller, since nothing here catches it.
        /// </summary>
        public void OpenUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url));
        }

        /// <summary>
        /// Opens the dialog through GFN3 with the owner's handle and discards the returned value.
        /// </summary>
        public void Register(Window ownerWindow)
        {
            BambooUIL.GFN3("BambooUIRD", "OpenRegDialog", GetHWnd(ownerWindow), null, "", "");
        }

        /// <summary>
        /// Reads Licensee and Info from the factory and wraps them as they are, with no check on
        /// either value.
        /// </summary>
        public LicenseInfo GetLicenseInfo()
        {
            string l = BambooDataFactory.Licensee;
            int o = BambooDataFactory.Info;
            return new LicenseInfo(l, o);
        }

        /// <summary>
        /// The base overload: the other two convert their argument to int and end here. iconIndex
        /// is passed through unchanged, and the Loader's int result is returned as is. DeleteJob
        /// and the schedule deletions pass 10 here and treat a result of 1 as a yes.
        /// </summary>
        public int BambooMsgBox(Window ownerWindow, string message, string details, int iconIndex = 0)
        {
            return BambooUIL.GFN9("BambooMD", "BambooMessageBox", GetHWnd(ownerWindow), message, details, iconIndex);
        }

        /// <summary>
        /// The enum value becomes the iconIndex argument of the base overload.
        /// </summary>
        public int BambooMsgBox(Window ownerWindow, string message, string details, GUIControl.MsgBoxIcon icon)
        {
            return BambooMsgBox(ownerWindow, message, details, (int)icon);
        }

        /// <summary>
        /// The buttons value goes into the same iconIndex slot, and the returned int is cast to
        /// enumMsgBoxResult. The meaning of each number therefore rests on how the Loader reads and
        /// returns it.
        /// </summary>
        public enumMsgBoxResult BambooMsgBox(Window ownerWindow, string message, string details, enumMsgBoxControl buttons)
        {
            return (enumMsgBoxResult)BambooMsgBox(ownerWindow, message, details, (int)buttons);
        }

        /// <summary>
        /// Returns whatever string GFN6 gives back for the starting path, with no null or empty
        /// handling here.
        /// </summary>
        public string BrowseForPath(Window ownerWindow, string path)
        {
            return BambooUIL.GFN6("BambooPBH", "OpenBrowseDialog", GetHWnd(ownerWindow), path);
        }

        /// <summary>
        /// Starts the create variant of the wizard with the factory and two empty string arguments.
        /// Unlike OpenJobWizard, it leaves SP0003 as it is.
        /// </summary>
        public void NewJob(Window ownerWindow)
        {
            BambooUIL.GFN3("BambooWizard", "ShowModalFolderPairDialogCreate", GetHWnd(ownerWindow), BambooDataFactory, "", "");
        }

        /// <summary>
        /// Reopens a job in the editor used last. Only the exact string "true" in SP0003 selects
        /// the wizard; any other value selects the advanced window.
        /// </summary>
        public void OpenJob(Window ownerWindow, Job job)
        {
            if(BambooCtrlSession["SP0003"] == "true")
            {
                OpenJobWizard(ownerWindow, job);
            }
            else
            {
                OpenJobAdvance(ownerWindow, job);
            }
        }

        /// <summary>
        /// Records the wizard as the last-used editor before opening it, then passes "1" and the
        /// job id as the two string arguments.
        /// </summary>
        public void OpenJobWizard(Window ownerWindow, Job job)
        {
            BambooCtrlSession["SP0003"] = "true";
            BambooUIL.GFN3("BambooWizard", "ShowModalFolderPairDialog", GetHWnd(ownerWindow), BambooDataFactory, "1", job.Id);
        }

        /// <summary>
        /// Records the advanced editor as last used, then blocks in ShowDialog until the WindowJob
        /// closes.
        /// </summary>
        public void OpenJobAdvance(Window ownerWindow, Job job)
        {
            BambooCtrlSession["SP0003"] = "false";
            Window wdlg = new WindowJob(job);
            wdlg.Owner = ownerWindow;
            wdlg.ShowDialog();
        }

        /// <summary>
        /// A null execution id means there is no run to show, so a message appears instead.
        /// Otherwise EFN0 receives the job id and the execution id after the /d JE: prefix. For
        /// example, job "7" with execution "42" gives "/d JE:7 42".
        /// </summary>
        public void OpenJobLastRun(Window ownerWindow, Job job)
        {
            string execId = job.GetLatestHistoryExecId();
            if (execId == null)
            {
                this.BambooMsgBox(ownerWindow, "          No history available.", "", 0);
                return;
            }

            BambooUIL.EFN0("BambooUISL", "/d JE:" + job.Id + " " + execId);
        }

        /// <summary>
        /// Batch counterpart of OpenJobLastRun, using the BE: prefix in the argument.
        /// </summary>
        public void OpenBatLastRun(Window ownerWindow, Batch bat)
        {
            string execId = bat.GetLatestHistoryExecId();
            if (execId == null)
            {
                this.BambooMsgBox(ownerWindow, "          No history available.", "", 0);
                return;
            }

            BambooUIL.EFN0("BambooUISL", "/d BE:" + bat.Id + " " + execId);
        }

        /// <summary>
        /// Creates a batch with no job preselected.
        /// </summary>
        public void NewBat(Window ownerWindow)
        {
            NewBat(ownerWindow, null);
        }

        /// <summary>
        /// Shows WindowBat for a new batch, passing jobId through (null from the overload above).
        /// After the modal dialog closes, a set RunBat flag starts the batch by its Id. Because
        /// useDefaultOptions is false, the options dialog appears, owned by the main window rather
        /// than ownerWindow.
        /// </summary>
        public void NewBat(Window ownerWindow, string jobId)
        {
            WindowBat wdlg = new WindowBat(null, jobId);
            wdlg.Owner = ownerWindow;
            wdlg.ShowDialog();
            if (wdlg.RunBat)
            {
                this.RunBat(Application.Current.MainWindow, wdlg.Bat.Id, false);
            }
        }


        /// <summary>
        /// Same flow as NewBat, but the dialog edits the batch passed in.
        /// </summary>
        public void OpenBat(Window ownerWindow, Batch bat)
        {
            WindowBat wdlg = new WindowBat(bat, null);
            wdlg.Owner = ownerWindow;
            wdlg.ShowDialog();
            if (wdlg.RunBat)
            {
                this.RunBat(Application.Current.MainWindow, wdlg.Bat.Id, false);
            }
        }

        /// <summary>
        /// Shows the options window modally; nothing is read or returned after it closes.
        /// </summary>
        public void OpenOptions(Window ownerWindow)
        {
            Window window = new WindowOption();
            window.Owner = ownerWindow;
            window.ShowDialog();
        }

        /// <summary>
        /// True for any non-zero result from GFN3, false for zero.
        /// </summary>
        public bool OpenFilter(Window ownerWindow, Filter filter)
        {
            return (BambooUIL.GFN3("BambooUIFT", "OpenFilterDialog", GetHWnd(ownerWindow), filter, "", "") != 0);
        }

        /// <summary>
        /// Runs a folder pair by id. A job that already has a CurrentExecution gets a message and
        /// is not started a second time.
        /// </summary>
        public void RunJob(Window ownerWindow, string id, bool useDefaultOptions)
        {
            try
            {
                AllJobs alljobs = BambooDataFactory.AllJobs;
                Job job = alljobs.get_ItemById(id);

                // check whether it is already running
                if (job.CurrentExecution != null)
                {
                    BambooMsgBox(ownerWindow, "Already running.", "The selected Folder Pair is already running.", 0);
                    return;
                }

                // run
                JobExecOptions jobExecOptions = BambooDataFactory.CloneJobExecOptions(id);
                // Because && short-circuits, no dialog appears when useDefaultOptions is true.
                // Otherwise only a GFN4 result of 1 lets the run go ahead, and any other result
                // returns without a message.
                if (!useDefaultOptions && BambooUIL.GFN4("BambooOD", "ShowJobOptionDialog", GetHWnd(ownerWindow), BambooDataFactory, jobExecOptions, id, "") != 1)
                {
                    return;
                }

                // The same options object that went to GFN4 is handed to RunJob, so changes made
                // to it through the dialog are what the run uses.
                BambooDataFactory.RunJob(id, jobExecOptions);
            }
            catch (Exception) 
            {
                // Any exception in the block ends here. A message appears only when the factory
                // has a non-empty LastError; otherwise the failure passes without notice.
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Batch counterpart of RunJob, with the same running check, the same gate on a dialog
        /// result of 1, and the same error reporting.
        /// </summary>
        public void RunBat(Window ownerWindow, string id, bool useDefaultOptions)
        {
            try
            {
                AllBatches allbats = BambooDataFactory.AllBatches;
                Batch bat = allbats.get_ItemById(id);

                // check whether it is already running
                if (bat.CurrentExecution != null)
                {
                    BambooMsgBox(ownerWindow, "Already running.", "The selected Batch is already running.", 0);
                    return;
                }

                // run
                BatchExecOptions batchExecOptions = BambooDataFactory.CloneBatchExecOptions(id);
                if (!useDefaultOptions && BambooUIL.GFN4("BambooOD", "ShowBatchOptionDialog", GetHWnd(ownerWindow), BambooDataFactory, batchExecOptions, id, "") != 1)
                {
                    return;
                }
                BambooDataFactory.RunBatch(id, batchExecOptions);
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Asks the factory to terminate the job's current execution by that execution's Id. With
        /// no current execution, nothing happens.
        /// </summary>
        public void StopJob(Window ownerWindow, string id)
        {
            try
            {
                AllJobs alljobs = BambooDataFactory.AllJobs;
                Job job = alljobs.get_ItemById(id);

                JobExecution je = job.CurrentExecution;
                if (je != null)
                {
                    App.Core.BambooDataFactory.QueryTerminate(je.Id);
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Batch counterpart of StopJob; a batch with no current execution is left alone.
        /// </summary>
        public void StopBat(Window ownerWindow, string id)
        {
            try
            {
                AllBatches allBats = BambooDataFactory.AllBatches;
                Batch bat = allBats.get_ItemById(id);

                BatchExecution be = bat.CurrentExecution;
                if (be != null)
                {
                    App.Core.BambooDataFactory.QueryTerminate(be.Id);
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Follows the stop pattern: look up the job by id, act only on a non-null
        /// CurrentExecution, and pass its Id to QueryPause.
        /// </summary>
        public void PauseJob(Window ownerWindow, string id)
        {
            try
            {
                AllJobs alljobs = BambooDataFactory.AllJobs;
                Job job = alljobs.get_ItemById(id);

                JobExecution je = job.CurrentExecution;
                if (je != null)
                {
                    App.Core.BambooDataFactory.QueryPause(je.Id);
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Batch counterpart of PauseJob, passing the batch execution's Id to QueryPause.
        /// </summary>
        public void PauseBat(Window ownerWindow, string id)
        {
            try
            {
                AllBatches allBats = BambooDataFactory.AllBatches;
                Batch bat = allBats.get_ItemById(id);

                BatchExecution be = bat.CurrentExecution;
                if (be != null)
                {
                    App.Core.BambooDataFactory.QueryPause(be.Id);
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Same lookup and null check as PauseJob, but sends QueryResume for the current execution.
        /// </summary>
        public void ResumeJob(Window ownerWindow, string id)
        {
            try
            {
                AllJobs alljobs = BambooDataFactory.AllJobs;
                Job job = alljobs.get_ItemById(id);

                JobExecution je = job.CurrentExecution;
                if (je != null)
                {
                    App.Core.BambooDataFactory.QueryResume(je.Id);
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Batch counterpart of ResumeJob.
        /// </summary>
        public void ResumeBat(Window ownerWindow, string id)
        {
            try
            {
                AllBatches allBats = BambooDataFactory.AllBatches;
                Batch bat = allBats.get_ItemById(id);

                BatchExecution be = bat.CurrentExecution;
                if (be != null)
                {
                    App.Core.BambooDataFactory.QueryResume(be.Id);
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Execution Error.", errStr, 0);
                }
            }
        }

        /// <summary>
        /// Deletes a job only after two gates: it must not be running, and the confirmation box,
        /// called with 10, must return 1.
        /// </summary>
        public bool DeleteJob(Window ownerWindow, string id)
        {
            try
            {
                AllJobs alljobs = BambooDataFactory.AllJobs;
                Job job = alljobs.get_ItemById(id);

                // check whether it is already running
                if (job.CurrentExecution != null)
                {
                    BambooMsgBox(ownerWindow, "Cannot delete.", "The selected Folder Pair is currently running. Wait until it finished and try again.", 0);
                    return false;
                }
                
                // delete
                if (this.BambooMsgBox(ownerWindow, "Confirm to delete Folder Pair?", "Confirm to delete \"" + job.Name + "\" permanently?", 10) == 1)
                {
                    // The only path that returns true, reached once the factory's DeleteJob
                    // returns without throwing.
                    BambooDataFactory.DeleteJob(job);
                    return true;
                }
            }
            catch (Exception) 
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Cannot delete.", errStr, 0);
                }
            }
            // Returns false when the user cancels, when the job is running, or when an exception
            // occurs. An exception shows the engine's LastError, when it has one.
            return false;
        }

        /// <summary>
        /// Same two gates as DeleteJob: not running, and a confirmation result of 1.
        /// </summary>
        public bool DeleteBat(Window ownerWindow, string id)
        {
            try
            {
                AllBatches allBats = BambooDataFactory.AllBatches;
                Batch bat = allBats.get_ItemById(id);

                // check whether it is already running
                if (bat.CurrentExecution != null)
                {
                    BambooMsgBox(ownerWindow, "Cannot delete.", "The selected Batch is currently running. Wait until it finished and try again.", 0);
                    return false;
                }

                // delete
                if (this.BambooMsgBox(ownerWindow, "Confirm to delete Batch?", "Confirm to delete \"" + bat.Name + "\" permanently?", 10) == 1)
                {
                    BambooDataFactory.DeleteBatch(bat);
                    return true;
                }
            }
            catch (Exception)
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Cannot delete.", errStr, 0);
                }
            }
            // Reached on a cancelled confirmation or after the catch block, so every path except a
            // completed DeleteBatch returns false.
            return false;
        }
       

        /// <summary>
        /// Passes 0 in place of a window handle, along with the job id, to GFN1.
        /// </summary>
        public void ViewJobHistory(Window ownerWindow, string id)
        {
            BambooUIL.GFN1("BambooUIHT", "OpenJobHistoryDialog", 0, id);
        }

        /// <summary>
        /// Batch counterpart of ViewJobHistory, with the same 0 handle argument.
        /// </summary>
        public void ViewBatHistory(Window ownerWindow, string id)
        {
            BambooUIL.GFN1("BambooUIHT", "OpenBatchHistoryDialog", 0, id);
        }

        /// <summary>
        /// Builds a new job from the source with CreateJobWithTemplate, gives it a free name, saves
        /// it, then opens it in the last-used editor through OpenJob. Returns the new job, or null
        /// on any exception.
        /// </summary>
        public Job CopyJob(Window ownerWindow, string id)
        {
            try
            {
                BambooData.AllJobs allJobs = BambooDataFactory.AllJobs;
                BambooData.Job theJob = allJobs.get_ItemById(id);
                BambooData.Job newJob = BambooDataFactory.CreateJobWithTemplate(id);

                // The name comes from the source job's name, run through the numbering in
                // QueryForNewCopiedJobName.
                newJob.Name = QueryForNewCopiedJobName(theJob.Name);

                // Saving comes before the editor opens. An exception thrown by OpenJob after this
                // point leaves the saved copy in place and still returns null.
                BambooDataFactory.SaveJob(newJob);

                OpenJob(ownerWindow, newJob);

                return newJob;
            }
            catch (Exception)
            {
                // Only error code 30012 produces a message, showing LastError together with text
                // about the Free Edition folder pair limit. Any other failure returns null
                // silently.
                if (BambooDataFactory.LastErrorCode == 30012)
                {
                    BambooMsgBox(ownerWindow, BambooDataFactory.LastError, "Number of Folder Pairs exceeds the limit of Free Edition.", 0);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first free name: first "&lt;name&gt; - Copy", then "&lt;name&gt; - Copy (2)",
        /// "(3)" and so on. For "Docs", when "Docs - Copy" and "Docs - Copy (2)" both exist, the
        /// loop returns "Docs - Copy (3)".
        /// </summary>
        private string QueryForNewCopiedJobName(string jobName)
        {
            string namePrefix = jobName + " - Copy";
            int count = 2;
            string ret = namePrefix;
            Job job;
            while (true)
            {
                job = null;
                try
                {
                    // An exception from GetJobByName is swallowed and treated like a null result,
                    // so the current candidate counts as free. The loop ends only when a lookup
                    // gives null or throws.
                    job = BambooDataFactory.AllJobs.GetJobByName(ret);
                }
                catch (Exception) { }

                if (job == null)
                {
                    break;
                }
                else
                {
                    ret = namePrefix + " (" + count + ")";
                    count++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Follows CopyJob's steps, but opens the copy with OpenBat, which can also start it if the
        /// dialog sets RunBat.
        /// </summary>
        public Batch CopyBat(Window ownerWindow, string id)
        {
            try
            {
                BambooData.AllBatches allBatches = BambooDataFactory.AllBatches;
                BambooData.Batch theBat = allBatches.get_ItemById(id);
                BambooData.Batch newBat = BambooDataFactory.CreateBatchWithTemplate(id);
                
                // Named the same way as job copies. Every failure in CopyBat returns null, with the
                // engine's LastError shown when it has one.
                newBat.Name = QueryForNewCopiedBatName(theBat.Name);

                // Saved before the dialog opens, as in CopyJob.
                BambooDataFactory.SaveBatch(newBat);

                OpenBat(ownerWindow, newBat);

                return newBat;
            }
            catch (Exception)
            {
                string errStr = BambooDataFactory.LastError;
                if (errStr != null && errStr != "")
                {
                    BambooMsgBox(ownerWindow, "Cannot copy.", errStr, 0);
                }
            }
            return null;
        }

        /// <summary>
        /// Same numbering scheme as QueryForNewCopiedJobName, checked against batch names with
        /// GetBatchByName.
        /// </summary>
        private string QueryForNewCopiedBatName(string batName)
        {
            string namePrefix = batName + " - Copy";
            int count = 2;
            string ret = namePrefix;
            Batch bat;
            while (true)
            {
                bat = null;
                try
                {
                    // As with jobs, an exception here counts as the name being free and ends the
                    // loop.
                    bat = BambooDataFactory.AllBatches.GetBatchByName(ret);
                }
                catch (Exception) { }

                if (bat == null)
                {
                    break;
                }
                else
                {
                    ret = namePrefix + " (" + count + ")";
                    count++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Passes the id and the batch flag straight to the factory; any exception reaches the
        /// caller.
        /// </summary>
        public void CreateShortcut(string id, bool isBatch)
        {
            BambooDataFactory.CreateShortcut(id, isBatch);
        }

        /// <summary>
        /// Calls CreateJobSchedule through GFN1. Only when that returns 0 does it go on to EFN0
        /// with "/te JOB:" plus the id, which is the same call EditJobSchedule makes.
        /// </summary>
        public void CreateJobSchedule(string id)
        {
            if (BambooUIL.GFN1("BambooSCH", "CreateJobSchedule", 0, id) == 0)
            {
                BambooUIL.EFN0("BambooUISL", "/te JOB:" + id);
            }
        }

        /// <summary>
        /// Goes straight to the EFN0 call, without the create step.
        /// </summary>
        public void EditJobSchedule(string id)
        {
            BambooUIL.EFN0("BambooUISL", "/te JOB:" + id);
        }

        /// <summary>
        /// Deletes only after the confirmation box returns 1; the result of the delete call is not
        /// checked.
        /// </summary>
        public void DeleteJobSchedule(Window ownerWindow, string id)
        {
            if (BambooMsgBox(ownerWindow, "Deleting Schedule...", "Confirm to delete Windows Schedule Task for this Folder Pair?", 10) == 1)
            {
                BambooUIL.GFN1("BambooSCH", "DeleteJobSchedule", 0, id);
            }
        }

        /// <summary>
        /// Batch counterpart of CreateJobSchedule, using the "/te BAT:" prefix when GFN1 returns 0.
        /// </summary>
        public void CreateBatSchedule(string id)
        {
            if (BambooUIL.GFN1("BambooSCH", "CreateBatchSchedule", 0, id) == 0)
            {
                BambooUIL.EFN0("BambooUISL", "/te BAT:" + id);
            }
        }

        /// <summary>
        /// Goes straight to the EFN0 call with the BAT: prefix, without the create step.
        /// </summary>
        public void EditBatSchedule(string id)
        {
            BambooUIL.EFN0("BambooUISL", "/te BAT:" + id);
        }


        /// <summary>
        /// Same confirmation gate as DeleteJobSchedule, then calls DeleteBatchSchedule through
        /// GFN1.
        /// </summary>
        public void DeleteBatSchedule(Window ownerWindow, string id)
        {
            if (BambooMsgBox(ownerWindow, "Deleting Schedule...", "Confirm to delete Windows Schedule Task for this Batch?", 10) == 1)
            {
                BambooUIL.GFN1("BambooSCH", "DeleteBatchSchedule", 0, id);
            }
        }

        /// <summary>
        /// Any non-zero result from GFN1 counts as a network path.
        /// </summary>
        public bool IsNetworkPathFormat(string path)
        {
            return (BambooUIL.GFN1("BambooPBH", "IsNetworkPathFormat", 0, path) != 0);
        }

        /// <summary>
        /// Returns the string from GFN8 for the job selection dialog unchanged.
        /// </summary>
        public string OpenJobSelector(Window ownerWindow)
        {
            return BambooUIL.GFN8("BambooUIST", "OpenJobSelectionDialog", GetHWnd(ownerWindow), BambooDataFactory, "");
        }

        /// <summary>
        /// Same call as OpenJobSelector, with the batch selection dialog name.
        /// </summary>
        public string OpenBatchSelector(Window ownerWindow)
        {
            return BambooUIL.GFN8("BambooUIST", "OpenBatchSelectionDialog", GetHWnd(ownerWindow), BambooDataFactory, "");
        }

        /// <summary>
        /// Lowercases and trims before matching, so " Yes " becomes "yes" and returns true, as do
        /// "TRUE", "t" and "Y". Every other string, such as "1" or "on", returns false. A null str
        /// throws NullReferenceException from ToLower.
        /// </summary>
        public static bool GetTruthValue(string str)
        {
            switch (str.ToLower().Trim())
            {
                case "yes":
                case "true":
                case "t":
                case "y":
                    return true;
                default:
                    return false;
            }
        }
    }
}
