// Stand-in for the maker's BambooData engine, which cannot be had: keeps folder pairs, batches and
// their run history in memory and in one XML file in the data folder, raises the engine's events,
// and runs folder pairs and batches on worker threads. Shortcuts belong to the Windows shell, a
// host: CreateShortcut makes nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace BambooData
{
    public class DataFactory
    {
        private const int ErrNotFound = 1, ErrRunning = 2, ErrLocation = 3, ErrFailed = 4, ErrStore = 5;

        /// <summary>The contents of data.xml; public only because XmlSerializer needs public types.</summary>
        public class Store
        {
            public int NextId { get; set; } = 1;
            public List<Job> Jobs { get; set; } = new List<Job>();
            public List<Batch> Batches { get; set; } = new List<Batch>();
            public List<HistoryEntry> History { get; set; } = new List<HistoryEntry>();
        }

        /// <summary>A run in progress: a folder pair run (Job, with Owner for one inside a batch) or a batch run.</summary>
        private class ActiveRun
        {
            public JobExecution Job;
            public BatchExecution Batch;
            public ActiveRun Owner;
            public bool Stop;
        }

        private static readonly XmlSerializer storeSerializer = new XmlSerializer(typeof(Store));
        private readonly object sync = new object();
        private readonly string file;
        private readonly Store store;
        private readonly Dictionary<string, ActiveRun> active = new Dictionary<string, ActiveRun>();

        /// <summary>The factory last made, which the dialog stand-ins reach.</summary>
        public static DataFactory Instance { get; private set; }

        /// <summary>The data folder: the one named by BAMBOO_DATA, else %APPDATA%\Bamboo.</summary>
        public static string DataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("BAMBOO_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bamboo");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public DataFactory()
        {
            Instance = this;
            EventDispatcher = new EventDispatcher();
            file = Path.Combine(DataFolder, "data.xml");
            store = new Store();
            if (File.Exists(file))
                using (FileStream s = File.OpenRead(file))
                    store = (Store)storeSerializer.Deserialize(s);
            foreach (Job job in store.Jobs)
                job.Factory = this;
            foreach (Batch batch in store.Batches)
                batch.Factory = this;
            AllJobs = new AllJobs(store.Jobs);
            AllBatches = new AllBatches(store.Batches);
        }

        public AllJobs AllJobs { get; private set; }
        public AllBatches AllBatches { get; private set; }
        public EventDispatcher EventDispatcher { get; private set; }
        public string Licensee { get { return ""; } }
        public int Info { get { return 0; } }
        public string LastError { get; private set; }
        public int LastErrorCode { get; private set; }

        public static T Clone<T>(T o)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (MemoryStream s = new MemoryStream())
            {
                serializer.Serialize(s, o);
                s.Position = 0;
                return (T)serializer.Deserialize(s);
            }
        }

        internal HistoryEntry LatestHistory(string ownerId, bool isBatch)
        {
            lock (sync)
                return store.History.LastOrDefault(h => h.OwnerId == ownerId && h.IsBatch == isBatch);
        }

        public HistoryEntry GetHistory(string execId)
        {
            lock (sync)
                return store.History.FirstOrDefault(h => h.ExecId == execId);
        }

        public List<HistoryEntry> GetHistories(string ownerId, bool isBatch)
        {
            lock (sync)
                return store.History.Where(h => h.OwnerId == ownerId && h.IsBatch == isBatch).ToList();
        }

        public bool IsPathRemovable(string path)
        {
            try
            {
                return !string.IsNullOrEmpty(path) && new DriveInfo(Path.GetPathRoot(path)).DriveType == DriveType.Removable;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string ConvertPath(string path) { return path; }

        public JobExecOptions CloneJobExecOptions(string jobId)
        {
            return new JobExecOptions { Options = Clone(FindJob(jobId).Options) };
        }

        public BatchExecOptions CloneBatchExecOptions(string batchId)
        {
            return new BatchExecOptions { Options = Clone(FindBatch(batchId).Options) };
        }

        public void RunJob(string jobId, JobExecOptions options)
        {
            Job job = FindJob(jobId);
            ActiveRun run;
            lock (sync)
            {
                if (job.CurrentExecution != null)
                    throw Fail(ErrRunning, "The Folder Pair is already running.");
                run = new ActiveRun { Job = NewJobExecution(job.Id, job.Name) };
                job.CurrentExecution = run.Job;
                active.Add(run.Job.Id, run);
                EventDispatcher.Raise(DataFactoryEvtType.JOB_EXEC_CHANGED, job.Id, run.Job.Id);
            }
            StartWorker(() => Execute(job, run, options.Options));
        }

        public void RunBatch(string batchId, BatchExecOptions options)
        {
            // The batch options (command and power-off upon finish) are not acted upon.
            Batch batch = FindBatch(batchId);
            ActiveRun run;
            lock (sync)
            {
                if (batch.CurrentExecution != null)
                    throw Fail(ErrRunning, "The Batch is already running.");
                run = new ActiveRun { Batch = new BatchExecution { Id = NewId(), BatchId = batch.Id, StartTime = DateTime.Now, Status = ExecutionStatus.EXECSTATUS_READY } };
                batch.CurrentExecution = run.Batch;
                active.Add(run.Batch.Id, run);
                EventDispatcher.Raise(DataFactoryEvtType.BATCH_EXEC_CHANGED, batch.Id, run.Batch.Id);
            }
            StartWorker(() => ExecuteBatch(batch, run));
        }

        public void QueryTerminate(string execId)
        {
            lock (sync)
                FindRun(execId).Stop = true;
        }

        public void QueryPause(string execId) { SetPause(execId, ExecutionPauseState.EXECPAUSE_PAUSED_MANUAL); }

        public void QueryResume(string execId) { SetPause(execId, ExecutionPauseState.EXECPAUSE_NONE); }

        public Job CreateJob()
        {
            return new Job { Id = NewId(), Factory = this };
        }

        public Job CreateJobWithTemplate(string jobId)
        {
            Job job = Clone(FindJob(jobId));
            job.Id = NewId();
            job.Scheduled = false;
            job.Factory = this;
            return job;
        }

        public Batch CreateBatch()
        {
            return new Batch { Id = NewId(), Factory = this };
        }

        public Batch CreateBatchWithTemplate(string batchId)
        {
            Batch batch = Clone(FindBatch(batchId));
            batch.Id = NewId();
            batch.Scheduled = false;
            batch.Factory = this;
            return batch;
        }

        public void SaveJob(Job job)
        {
            ClearError();
            lock (sync)
            {
                job.Factory = this;
                int i = store.Jobs.FindIndex(j => j.Id == job.Id);
                lock (store.Jobs)
                {
                    if (i < 0)
                        store.Jobs.Add(job);
                    else if (store.Jobs[i] != job)
                    {
                        job.CurrentExecution = store.Jobs[i].CurrentExecution;
                        store.Jobs[i] = job;
                    }
                }
                Persist();
                EventDispatcher.Raise(i < 0 ? DataFactoryEvtType.JOB_ADDED : DataFactoryEvtType.JOB_SAVED, job.Id);
            }
        }

        public void SaveBatch(Batch batch)
        {
            ClearError();
            lock (sync)
            {
                batch.Factory = this;
                int i = store.Batches.FindIndex(b => b.Id == batch.Id);
                lock (store.Batches)
                {
                    if (i < 0)
                        store.Batches.Add(batch);
                    else if (store.Batches[i] != batch)
                    {
                        batch.CurrentExecution = store.Batches[i].CurrentExecution;
                        store.Batches[i] = batch;
                    }
                }
                Persist();
                EventDispatcher.Raise(i < 0 ? DataFactoryEvtType.BATCH_ADDED : DataFactoryEvtType.BATCH_SAVED, batch.Id);
            }
        }

        public void DeleteJob(Job job)
        {
            ClearError();
            lock (sync)
            {
                lock (store.Jobs)
                    store.Jobs.RemoveAll(j => j.Id == job.Id);
                foreach (Batch batch in store.Batches)
                    batch.JobIds.RemoveAll(id => id == job.Id);
                Persist();
                EventDispatcher.Raise(DataFactoryEvtType.JOB_DELETED, job.Id);
            }
        }

        public void DeleteBatch(Batch batch)
        {
            ClearError();
            lock (sync)
            {
                lock (store.Batches)
                    store.Batches.RemoveAll(b => b.Id == batch.Id);
                Persist();
                EventDispatcher.Raise(DataFactoryEvtType.BATCH_DELETED, batch.Id);
            }
        }

        public void CreateShortcut(string id, bool isBatch)
        {
            // The Windows shell makes shortcuts; it is a host, so nothing is made here.
        }

        private void ClearError()
        {
            LastError = "";
            LastErrorCode = 0;
        }

        private Exception Fail(int code, string message)
        {
            LastErrorCode = code;
            LastError = message;
            return new InvalidOperationException(message);
        }

        private Job FindJob(string jobId)
        {
            ClearError();
            Job job = AllJobs.get_ItemById(jobId);
            if (job == null)
                throw Fail(ErrNotFound, "Folder Pair not found: " + jobId);
            return job;
        }

        private Batch FindBatch(string batchId)
        {
            ClearError();
            Batch batch = AllBatches.get_ItemById(batchId);
            if (batch == null)
                throw Fail(ErrNotFound, "Batch not found: " + batchId);
            return batch;
        }

        private ActiveRun FindRun(string execId)
        {
            ClearError();
            ActiveRun run;
            if (execId == null || !active.TryGetValue(execId, out run))
                throw Fail(ErrNotFound, "No running execution " + execId + ".");
            return run;
        }

        private string NewId()
        {
            lock (sync)
                return (store.NextId++).ToString();
        }

        private void Persist()
        {
            lock (sync)
            {
                try
                {
                    using (FileStream s = File.Create(file))
                        storeSerializer.Serialize(s, store);
                }
                catch (Exception ex)
                {
                    throw Fail(ErrStore, "Cannot write " + file + ": " + ex.Message);
                }
            }
        }

        private void Record(HistoryEntry entry)
        {
            lock (sync)
            {
                store.History.Add(entry);
                Persist();
            }
        }

        private void RecordJob(JobExecution exec)
        {
            Record(new HistoryEntry
            {
                ExecId = exec.Id, OwnerId = exec.JobId, IsBatch = false, Name = exec.Name,
                StartTime = exec.StartTime, EndTime = DateTime.Now, Status = exec.Status,
                ErrorCode = exec.LastErrorCode, Error = exec.LastError
            });
        }

        private JobExecution NewJobExecution(string jobId, string name)
        {
            return new JobExecution { Id = NewId(), JobId = jobId, Name = name, Status = ExecutionStatus.EXECSTATUS_READY, StartTime = DateTime.Now };
        }

        private static void StartWorker(ThreadStart work)
        {
            // A worker's failure must never end the program.
            Thread thread = new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void SetPause(string execId, ExecutionPauseState state)
        {
            lock (sync)
            {
                ActiveRun run = FindRun(execId);
                if (run.Job != null)
                {
                    run.Job.PauseState = state;
                    RaiseRun(DataFactoryEvtType.JOB_EXEC_PAUSECHANGED, DataFactoryEvtType.BATCHJOB_EXEC_PAUSECHANGED, run);
                    return;
                }
                BatchExecution bexec = run.Batch;
                bexec.PauseState = state;
                EventDispatcher.Raise(DataFactoryEvtType.BATCH_EXEC_PAUSECHANGED, bexec.BatchId, bexec.Id);
                JobExecution current = bexec[bexec.CurrentIndex];
                if (current != null && active.ContainsKey(current.Id))
                {
                    current.PauseState = state;
                    EventDispatcher.Raise(DataFactoryEvtType.BATCHJOB_EXEC_PAUSECHANGED, bexec.BatchId, bexec.Id, current.JobId, current.Id);
                }
            }
        }

        /// <summary>Waits while the run (or its batch) is paused; true when it was asked to stop.</summary>
        private bool Stopping(ActiveRun run)
        {
            while (true)
            {
                lock (sync)
                {
                    if (run.Stop || (run.Owner != null && run.Owner.Stop))
                        return true;
                    if (!Paused(run) && (run.Owner == null || !Paused(run.Owner)))
                        return false;
                }
                Thread.Sleep(100);
            }
        }

        private static bool Paused(ActiveRun run)
        {
            return (run.Job != null ? run.Job.PauseState : run.Batch.PauseState) != ExecutionPauseState.EXECPAUSE_NONE;
        }

        /// <summary>Raises a folder pair run's event: the JOB_ one alone, the BATCHJOB_ one inside a batch.</summary>
        private void RaiseRun(DataFactoryEvtType alone, DataFactoryEvtType inBatch, ActiveRun run)
        {
            if (run.Owner == null)
                EventDispatcher.Raise(alone, run.Job.JobId, run.Job.Id);
            else
                EventDispatcher.Raise(inBatch, run.Owner.Batch.BatchId, run.Owner.Batch.Id, run.Job.JobId, run.Job.Id);
        }

        private void SetStatus(ActiveRun run, ExecutionStatus status)
        {
            run.Job.Status = status;
            RaiseRun(DataFactoryEvtType.JOB_EXEC_STATUSCHANGED, DataFactoryEvtType.BATCHJOB_EXEC_STATUSCHANGED, run);
        }

        /// <summary>Runs one folder pair run to its end, alone or inside a batch (run.Owner set).</summary>
        private void Execute(Job job, ActiveRun run, JobOptions options)
        {
            JobExecution exec = run.Job;
            ExecutionStatus end;
            try
            {
                end = Copy(job, run, options);
            }
            catch (Exception ex)
            {
                exec.LastErrorCode = ErrFailed;
                exec.LastError = ex.Message;
                end = ExecutionStatus.EXECSTATUS_ERROR;
            }
            try
            {
                SetStatus(run, end);
                RecordJob(exec);
            }
            finally
            {
                lock (sync)
                {
                    active.Remove(exec.Id);
                    foreach (Job j in new[] { job, AllJobs.get_ItemById(job.Id) })
                        if (j != null && j.CurrentExecution == exec)
                            j.CurrentExecution = null;
                }
                if (run.Owner == null)
                    EventDispatcher.Raise(DataFactoryEvtType.JOB_EXEC_CHANGED, job.Id, exec.Id);
            }
        }

        /// <summary>Analyzes and copies; returns the end status (ERROR with the run's error set).</summary>
        private ExecutionStatus Copy(Job job, ActiveRun run, JobOptions options)
        {
            JobExecution exec = run.Job;
            SetStatus(run, ExecutionStatus.EXECSTATUS_ANALYZING);
            string[] roots = { job.Location1.Path, job.Location2.Path };
            for (int i = 0; i < roots.Length; i++)
                if (!Directory.Exists(roots[i]))
                {
                    exec.LastErrorCode = ErrLocation;
                    exec.LastError = "Location " + (i + 1) + " not found: " + roots[i];
                    return ExecutionStatus.EXECSTATUS_ERROR;
                }
            Dictionary<string, FileInfo> files1 = Scan(roots[0], options.SyncWithSubfolders, run);
            Dictionary<string, FileInfo> files2 = files1 == null ? null : Scan(roots[1], options.SyncWithSubfolders, run);
            if (files2 == null)
                return ExecutionStatus.EXECSTATUS_ABORTED;

            List<KeyValuePair<FileInfo, string>> plan = new List<KeyValuePair<FileInfo, string>>();
            if (options.Mode != Mode.Unspecify)
                Plan(files1, files2, roots[1], options.Mode == Mode.BruteCopy, plan);
            if (options.Mode == Mode.Sync)
                Plan(files2, files1, roots[0], false, plan);
            exec.EntryTotal = plan.Count;
            exec.BytesTotal = plan.Sum(p => p.Key.Length);
            SetStatus(run, ExecutionStatus.EXECSTATUS_ANALYZED);

            SetStatus(run, ExecutionStatus.EXECSTATUS_RUNNING);
            foreach (KeyValuePair<FileInfo, string> p in plan)
            {
                if (Stopping(run))
                    return ExecutionStatus.EXECSTATUS_ABORTED;
                Directory.CreateDirectory(Path.GetDirectoryName(p.Value));
                File.Copy(p.Key.FullName, p.Value, true);
                File.SetLastWriteTimeUtc(p.Value, p.Key.LastWriteTimeUtc);
                exec.EntryProcessed++;
                exec.BytesProcessed += p.Key.Length;
                RaiseRun(DataFactoryEvtType.JOB_EXEC_PROGRESSED, DataFactoryEvtType.BATCHJOB_EXEC_PROGRESSED, run);
            }
            return ExecutionStatus.EXECSTATUS_COMPLETED;
        }

        /// <summary>The files under root by relative path; null when the run was asked to stop.</summary>
        private Dictionary<string, FileInfo> Scan(string root, bool subfolders, ActiveRun run)
        {
            Dictionary<string, FileInfo> files = new Dictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);
            string full = Path.GetFullPath(root);
            foreach (string path in Directory.EnumerateFiles(full, "*", subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                if (Stopping(run))
                    return null;
                files[path.Substring(full.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)] = new FileInfo(path);
                if (files.Count % 100 == 0)
                    RaiseRun(DataFactoryEvtType.JOB_EXEC_ANALYZE_PROGRESSED, DataFactoryEvtType.BATCHJOB_EXEC_ANALYZE_PROGRESSED, run);
            }
            RaiseRun(DataFactoryEvtType.JOB_EXEC_ANALYZE_PROGRESSED, DataFactoryEvtType.BATCHJOB_EXEC_ANALYZE_PROGRESSED, run);
            return files;
        }

        /// <summary>Plans copying each source file to targetRoot: always, or where the target is missing or older.</summary>
        private static void Plan(Dictionary<string, FileInfo> from, Dictionary<string, FileInfo> to, string targetRoot, bool always, List<KeyValuePair<FileInfo, string>> plan)
        {
            foreach (KeyValuePair<string, FileInfo> f in from)
            {
                FileInfo target;
                if (always || !to.TryGetValue(f.Key, out target) || Millis(target) < Millis(f.Value))
                    plan.Add(new KeyValuePair<FileInfo, string>(f.Value, Path.Combine(targetRoot, f.Key)));
            }
        }

        /// <summary>The file's write time in whole milliseconds: some file systems keep a copied time less finely.</summary>
        private static long Millis(FileInfo file)
        {
            return file.LastWriteTimeUtc.Ticks / TimeSpan.TicksPerMillisecond;
        }

        private void ExecuteBatch(Batch batch, ActiveRun brun)
        {
            BatchExecution bexec = brun.Batch;
            List<string> ids;
            lock (sync)
                ids = new List<string>(batch.JobIds);
            int code = 0;
            string error = null;
            try
            {
                bexec.Status = ExecutionStatus.EXECSTATUS_RUNNING;
                EventDispatcher.Raise(DataFactoryEvtType.BATCH_EXEC_STATUSCHANGED, batch.Id, bexec.Id);
                for (int i = 0; i < ids.Count && !Stopping(brun); i++)
                {
                    Job job = AllJobs.get_ItemById(ids[i]);
                    ActiveRun run = new ActiveRun { Owner = brun };
                    bool start = false;
                    lock (sync)
                    {
                        bexec.CurrentIndex = i;
                        run.Job = NewJobExecution(ids[i], job == null ? "" : job.Name);
                        bexec.JobExecutions.Add(run.Job);
                        if (job == null)
                        {
                            run.Job.LastErrorCode = ErrNotFound;
                            run.Job.LastError = "Folder Pair not found: " + ids[i];
                        }
                        else if (job.CurrentExecution != null)
                        {
                            run.Job.LastErrorCode = ErrRunning;
                            run.Job.LastError = "The Folder Pair is already running.";
                        }
                        else
                        {
                            job.CurrentExecution = run.Job;
                            active.Add(run.Job.Id, run);
                            start = true;
                        }
                    }
                    if (start)
                        Execute(job, run, Clone(job.Options));
                    else
                    {
                        SetStatus(run, ExecutionStatus.EXECSTATUS_ERROR);
                        if (job != null)
                            RecordJob(run.Job);
                    }
                    if (run.Job.Status == ExecutionStatus.EXECSTATUS_ERROR && error == null)
                    {
                        code = run.Job.LastErrorCode;
                        error = run.Job.LastError;
                    }
                    bexec.ProgressPercentage = (short)(100 * (i + 1) / ids.Count);
                    EventDispatcher.Raise(DataFactoryEvtType.BATCH_EXEC_PROGRESSED, batch.Id, bexec.Id);
                }
            }
            catch (Exception ex)
            {
                if (error == null)
                {
                    code = ErrFailed;
                    error = ex.Message;
                }
            }
            try
            {
                bool stopped;
                lock (sync)
                    stopped = brun.Stop;
                if (stopped)
                    bexec.Status = ExecutionStatus.EXECSTATUS_ABORTED;
                else if (error != null)
                {
                    bexec.LastErrorCode = code;
                    bexec.LastError = error;
                    bexec.Status = ExecutionStatus.EXECSTATUS_ERROR;
                }
                else
                    bexec.Status = ExecutionStatus.EXECSTATUS_COMPLETED;
                EventDispatcher.Raise(DataFactoryEvtType.BATCH_EXEC_STATUSCHANGED, batch.Id, bexec.Id);
                Record(new HistoryEntry
                {
                    ExecId = bexec.Id, OwnerId = batch.Id, IsBatch = true, Name = batch.Name,
                    StartTime = bexec.StartTime, EndTime = DateTime.Now, Status = bexec.Status,
                    ErrorCode = bexec.LastErrorCode, Error = bexec.LastError
                });
            }
            finally
            {
                lock (sync)
                {
                    active.Remove(bexec.Id);
                    foreach (Batch b in new[] { batch, AllBatches.get_ItemById(batch.Id) })
                        if (b != null && b.CurrentExecution == bexec)
                            b.CurrentExecution = null;
                }
                EventDispatcher.Raise(DataFactoryEvtType.BATCH_EXEC_CHANGED, batch.Id, bexec.Id);
            }
        }
    }

    public class EventDispatcher
    {
        private class Registration
        {
            public object Handler;
            public string Method;
            public DataFactoryEvtType Type;
        }

        private readonly List<Registration> registrations = new List<Registration>();
        private readonly BlockingCollection<KeyValuePair<DataFactoryEvtType, object[]>> queue = new BlockingCollection<KeyValuePair<DataFactoryEvtType, object[]>>();

        public EventDispatcher()
        {
            // One thread delivers every event, in the order raised, off the raiser's thread.
            Thread thread = new Thread(Deliver);
            thread.IsBackground = true;
            thread.Start();
        }

        public string RegisterLateBindHandler(object handler, string methodName, DataFactoryEvtType type)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { Handler = handler, Method = methodName, Type = type });
                return "evt" + registrations.Count;
            }
        }

        internal void Raise(DataFactoryEvtType type, params object[] args)
        {
            queue.Add(new KeyValuePair<DataFactoryEvtType, object[]>(type, args));
        }

        private void Deliver()
        {
            foreach (KeyValuePair<DataFactoryEvtType, object[]> e in queue.GetConsumingEnumerable())
            {
                Registration[] targets;
                lock (registrations)
                    targets = registrations.Where(r => r.Type == e.Key).ToArray();
                foreach (Registration r in targets)
                {
                    try
                    {
                        r.Handler.GetType().GetMethod(r.Method).Invoke(r.Handler, e.Value);
                    }
                    catch (Exception)
                    {
                        // A handler's failure never stops the engine.
                    }
                }
            }
        }
    }
}
