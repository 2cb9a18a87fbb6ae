// Stand-in for the maker's BambooData assembly (data store and sync engine), which cannot be had:
// the enums and the stored objects (folder pairs, batches, filters, runs) that the program reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BambooData
{
    public enum DataFactoryEvtType
    {
        JOB_ADDED, JOB_SAVED, JOB_DELETED, BATCH_ADDED, BATCH_SAVED, BATCH_DELETED,
        JOB_EXEC_CHANGED, JOB_EXEC_STATUSCHANGED, JOB_EXEC_PAUSECHANGED, JOB_EXEC_PROGRESSED, JOB_EXEC_ANALYZE_PROGRESSED,
        BATCH_EXEC_CHANGED, BATCH_EXEC_STATUSCHANGED, BATCH_EXEC_PAUSECHANGED, BATCH_EXEC_PROGRESSED,
        BATCHJOB_EXEC_STATUSCHANGED, BATCHJOB_EXEC_PAUSECHANGED, BATCHJOB_EXEC_PROGRESSED, BATCHJOB_EXEC_ANALYZE_PROGRESSED
    }

    public enum ExecutionStatus
    {
        EXECSTATUS_READY, EXECSTATUS_ANALYZING, EXECSTATUS_ANALYZED, EXECSTATUS_RUNNING, EXECSTATUS_RUNNED,
        EXECSTATUS_POSTCMD, EXECSTATUS_ERROR, EXECSTATUS_ABORTED, EXECSTATUS_COMPLETED
    }

    public enum ExecutionPauseState
    {
        EXECPAUSE_NONE, EXECPAUSE_PAUSED_MANUAL, EXECPAUSE_PAUSED_ALERT, EXECPAUSE_PAUSED_UNRESOLVE,
        EXECPAUSE_PAUSED_OPTION, EXECPAUSE_PENDING
    }

    public enum PowerOffOption { POWEROFF_NONE, POWEROFF_SHUTDOWN, POWEROFF_SUSPEND, POWEROFF_HIBERNATE }
    public enum SyncAction { SA_ALL, SA_UPDATE1, SA_UPDATE2, SA_OVERWRITE1, SA_OVERWRITE2 }
    public enum ConflictResolution { CR_Manual, CR_UseModTime, CR_Loc1, CR_Loc2, CR_DoNothing }
    public enum SyncOneWay { SOW_NOT_SYNC, SOW_LOC1_TO_LOC2_ONLY, SOW_LOC2_TO_LOC1_ONLY, SOW_MOVE_LOC1_TO_LOC2, SOW_MOVE_LOC2_TO_LOC1 }
    public enum SyncDirection { SD_NO_DIRECTION, SD_LOC1_TO_LOC2, SD_LOC2_TO_LOC1, SD_BOTH_DIRECTIONS }
    public enum Mode { Sync, Backup, BruteCopy, Unspecify }
    public enum FilterType { EXCLUSION, INCLUSION }
    public enum FilterByType { BY_NAME, BY_MODIFIED_DATE, BY_SIZE, BY_ATTRIBUTES }

    /// <summary>
    /// Buttons of a message box; combined with |. Their values lie above the icon indexes that
    /// BambooMessageBox also takes (0, 10, 16, 48), so the two never meet.
    /// </summary>
    [Flags]
    public enum enumMsgBoxControl { MSGBOXCTRL_YES = 0x100, MSGBOXCTRL_NO = 0x200, MSGBOXCTRL_CANCEL = 0x400, MSGBOXCTRL_RETRY = 0x800 }
    public enum enumMsgBoxResult { MSGBOX_YES = 0x100, MSGBOX_NO = 0x200, MSGBOX_CANCEL = 0x400, MSGBOX_RETRY = 0x800 }

    public class StrCollection : List<string> { }

    public class Filter
    {
        public FilterType FilterType { get; set; }
        public FilterByType FilterByType { get; set; }
        public bool UseModifiedBefore { get; set; }
        public bool UseModifiedAfter { get; set; }
        public DateTime ModifiedBefore { get; set; } = DateTime.Today;
        public DateTime ModifiedAfter { get; set; } = DateTime.Today;
        public uint Attributes { get; set; }
        public bool Enable { get; set; } = true;
    }

    public class FilterCollection : List<Filter>
    {
        public Filter CreateNewFilter() { return new Filter(); }
        public void Remove(int index) { RemoveAt(index); }
    }

    public class Location
    {
        public string Path { get; set; } = "";
        public string AuthUsername { get; set; } = "";
        public string AuthPassword { get; set; } = "";
    }

    public class SyncOptions
    {
        public SyncAction Action { get; set; }
        public ConflictResolution ConflictResolution { get; set; }
        public SyncDirection DifferentialNew { get; set; } = SyncDirection.SD_BOTH_DIRECTIONS;
        public SyncDirection DifferentialDelete { get; set; } = SyncDirection.SD_BOTH_DIRECTIONS;
        public bool DeletionOverrideModification { get; set; }
    }

    public class BackupOptions
    {
        public bool DestDeleteExtra { get; set; }
        public bool DestSkipIdentical { get; set; } = true;
    }

    public class BruteCopyOptions
    {
        public SyncOneWay BruteCopyL1Exists { get; set; } = SyncOneWay.SOW_LOC1_TO_LOC2_ONLY;
        public SyncOneWay BruteCopyL2Exists { get; set; } = SyncOneWay.SOW_NOT_SYNC;
        public SyncOneWay BruteCopyBothExist { get; set; } = SyncOneWay.SOW_LOC1_TO_LOC2_ONLY;
    }

    public class JobOptions
    {
        public Mode Mode { get; set; } = Mode.Sync;
        public bool SyncWithSubfolders { get; set; } = true;
        public bool UnplugIfRemovable { get; set; }
        public SyncOptions SyncOptions { get; set; } = new SyncOptions();
        public BackupOptions BackupOptions { get; set; } = new BackupOptions();
        public BruteCopyOptions BruteCopyOptions { get; set; } = new BruteCopyOptions();
        public bool RunCmdUponFinish { get; set; }
        public string Cmd { get; set; } = "";
        public PowerOffOption PowerOffUponFinish { get; set; }
        public bool UseForceOverwriting { get; set; } = true;
        public bool ForcedWriteSystem { get; set; } = true;
        public bool ForcedWriteReadonly { get; set; } = true;
        public bool ForcedWriteHidden { get; set; } = true;
        public bool UseRecycleBin { get; set; }
        public bool UseRecycleBinForDeletion { get; set; }
        public bool UseRecycleBinForOverwrites { get; set; }
        public bool CopyShortcuts { get; set; }
        public bool UseIgnoreReparsingPt { get; set; } = true;
        public bool IgnoreReparsingPtForFiles { get; set; } = true;
        public bool IgnoreReparsingPtForFolders { get; set; } = true;
        public bool AlertOverwrite { get; set; }
        public bool AlertDeletion { get; set; }
        public bool AlertConflict { get; set; }
    }

    public class BatchOptions
    {
        public bool RunCmdUponFinish { get; set; }
        public string Cmd { get; set; } = "";
        public PowerOffOption PowerOffUponFinish { get; set; }
    }

    /// <summary>The options a run uses: a copy of the folder pair's (batch's) own.</summary>
    public class JobExecOptions
    {
        public JobOptions Options { get; set; }
    }

    public class BatchExecOptions
    {
        public BatchOptions Options { get; set; }
    }

    /// <summary>One finished run, kept in the store.</summary>
    public class HistoryEntry
    {
        public string ExecId { get; set; }
        public string OwnerId { get; set; }
        public bool IsBatch { get; set; }
        public string Name { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public ExecutionStatus Status { get; set; }
        public int ErrorCode { get; set; }
        public string Error { get; set; } = "";
    }

    public class JobExecution
    {
        public string Id { get; set; }
        public string JobId { get; set; }
        public string Name { get; set; }
        public ExecutionStatus Status { get; set; }
        public string StatusDesc { get; set; } = "";
        public ExecutionPauseState PauseState { get; set; }
        public int LastErrorCode { get; set; }
        public string LastError { get; set; } = "";
        public long EntryProcessed { get; set; }
        public long EntryTotal { get; set; }
        public long BytesProcessed { get; set; }
        public long BytesTotal { get; set; }
        public DateTime StartTime { get; set; }
        public string ByteProgressStr { get { return BytesProcessed.ToString("#,0") + " / " + BytesTotal.ToString("#,0") + " bytes"; } }
    }

    public class BatchExecution
    {
        public string Id { get; set; }
        public string BatchId { get; set; }
        public int CurrentIndex { get; set; }
        public ExecutionStatus Status { get; set; }
        public ExecutionPauseState PauseState { get; set; }
        public short ProgressPercentage { get; set; }
        public int LastErrorCode { get; set; }
        public string LastError { get; set; } = "";
        public DateTime StartTime { get; set; }
        /// <summary>The folder pair runs, one for each job of the batch in order.</summary>
        public List<JobExecution> JobExecutions { get; } = new List<JobExecution>();
        public JobExecution this[int index] { get { return index < JobExecutions.Count ? JobExecutions[index] : null; } }
    }

    public class Job
    {
        public string Id { get; set; }
        public string Name { get; set; } = "";
        public Location Location1 { get; set; } = new Location();
        public Location Location2 { get; set; } = new Location();
        public JobOptions Options { get; set; } = new JobOptions();
        public FilterCollection Filters { get; set; } = new FilterCollection();
        public bool Scheduled { get; set; }
        [XmlIgnore] public JobExecution CurrentExecution { get; set; }
        [XmlIgnore] internal DataFactory Factory { get; set; }

        /// <summary>The batches that hold this folder pair (worked out, so not stored).</summary>
        [XmlIgnore]
        public StrCollection BatchIds
        {
            get
            {
                StrCollection ids = new StrCollection();
                if (Factory != null)
                    for (int i = 0; i < Factory.AllBatches.Count; i++)
                        if (Factory.AllBatches[i].JobIds.Contains(Id)) ids.Add(Factory.AllBatches[i].Id);
                return ids;
            }
        }

        public FilterCollection CloneFilters() { return DataFactory.Clone(Filters); }

        public string GetLatestHistoryExecId()
        {
            HistoryEntry h = Factory == null ? null : Factory.LatestHistory(Id, false);
            return h == null ? null : h.ExecId;
        }
    }

    public class Batch
    {
        public string Id { get; set; }
        public string Name { get; set; } = "";
        public StrCollection JobIds { get; set; } = new StrCollection();
        public BatchOptions Options { get; set; } = new BatchOptions();
        public bool Scheduled { get; set; }
        [XmlIgnore] public BatchExecution CurrentExecution { get; set; }
        [XmlIgnore] internal DataFactory Factory { get; set; }

        private HistoryEntry Latest { get { return Factory == null ? null : Factory.LatestHistory(Id, true); } }
        public string GetLatestHistoryExecId() { return Latest?.ExecId; }
        public DateTime GetLatestHistoryStartTime() { return Latest?.StartTime ?? DateTime.MinValue; }
        public DateTime GetLatestHistoryEndTime() { return Latest?.EndTime ?? DateTime.MinValue; }
        public ExecutionStatus GetLatestHistoryStatus() { return Latest?.Status ?? ExecutionStatus.EXECSTATUS_READY; }
        public int GetLatestHistoryErrorCode() { return Latest?.ErrorCode ?? 0; }
        public string GetLatestHistoryError() { HistoryEntry h = Latest; return h == null ? "" : h.Error; }
    }

    public class JobCollection
    {
        protected readonly List<Job> list;
        internal JobCollection(List<Job> list) { this.list = list; }
        public int Count { get { lock (list) return list.Count; } }
        public Job this[int index] { get { lock (list) return list[index]; } }
        public Job get_ItemById(string id) { lock (list) return list.FirstOrDefault(j => j.Id == id); }
        public Job GetJobByName(string name) { lock (list) return list.FirstOrDefault(j => j.Name == name); }
    }

    public class AllJobs : JobCollection
    {
        internal AllJobs(List<Job> list) : base(list) { }
    }

    public class BatchCollection
    {
        protected readonly List<Batch> list;
        internal BatchCollection(List<Batch> list) { this.list = list; }
        public int Count { get { lock (list) return list.Count; } }
        public Batch this[int index] { get { lock (list) return list[index]; } }
        public Batch get_ItemById(string id) { lock (list) return list.FirstOrDefault(b => b.Id == id); }
        public Batch GetBatchByName(string name) { lock (list) return list.FirstOrDefault(b => b.Name == name); }
    }

    public class AllBatches : BatchCollection
    {
        internal AllBatches(List<Batch> list) : base(list) { }
    }
}
