// Stand-in for the maker's BambooUIL assembly, which cannot be had: the loader of the maker's dialogs
// (message box, folder browser, folder pair wizard, filter, selection, history, schedule, run status),
// each stood in for by plain Windows Forms message boxes and the folder browser.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using BambooData;

namespace BambooUIL
{
    public class Loader
    {
        /// <summary>A window handle from the program, as the owner of a dialog.</summary>
        private class OwnerWindow : IWin32Window
        {
            public OwnerWindow(int hwnd) { Handle = new IntPtr(hwnd); }
            public IntPtr Handle { get; private set; }
        }

        private static IWin32Window Owner(int hwnd) { return hwnd == 0 ? null : new OwnerWindow(hwnd); }
        private static DataFactory Factory(object o) { return o as DataFactory ?? DataFactory.Instance; }
        private static NotSupportedException Unknown(string module, string function) { return new NotSupportedException(module + "/" + function); }

        public int GFN1(string module, string function, int hwnd, string arg)
        {
            switch (module + "/" + function)
            {
                case "BambooPBH/IsNetworkPathFormat": return arg != null && arg.StartsWith(@"\\") ? 1 : 0;
                case "BambooUIHT/OpenJobHistoryDialog": return ShowHistory(Owner(hwnd), arg, false);
                case "BambooUIHT/OpenBatchHistoryDialog": return ShowHistory(Owner(hwnd), arg, true);
                case "BambooSCH/CreateJobSchedule": return SetScheduled(arg, false, true);
                case "BambooSCH/DeleteJobSchedule": return SetScheduled(arg, false, false);
                case "BambooSCH/CreateBatchSchedule": return SetScheduled(arg, true, true);
                case "BambooSCH/DeleteBatchSchedule": return SetScheduled(arg, true, false);
                default: throw Unknown(module, function);
            }
        }

        public int GFN3(string module, string function, int hwnd, object obj, string arg1, string arg2)
        {
            IWin32Window owner = Owner(hwnd);
            switch (module + "/" + function)
            {
                case "BambooWizard/ShowModalFolderPairDialogCreate": return CreateFolderPair(owner, Factory(obj));
                case "BambooWizard/ShowModalFolderPairDialog": return EditFolderPair(owner, Factory(obj), arg2);
                case "BambooUIFT/OpenFilterDialog": return EditFilter(owner, (Filter)obj);
                case "BambooUIRD/OpenRegDialog":
                    // Registration is the maker's licence service: never granted here.
                    MessageBox.Show(owner, "Registration is not available in this build.", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                default: throw Unknown(module, function);
            }
        }

        public int GFN4(string module, string function, int hwnd, object factory, object options, string id, string arg)
        {
            switch (module + "/" + function)
            {
                // No option dialog: the run goes on with the options as cloned.
                case "BambooOD/ShowJobOptionDialog":
                case "BambooOD/ShowBatchOptionDialog":
                    return 1;
                default: throw Unknown(module, function);
            }
        }

        public string GFN6(string module, string function, int hwnd, string path)
        {
            if (module + "/" + function != "BambooPBH/OpenBrowseDialog") throw Unknown(module, function);
            return Browse(Owner(hwnd), "", path) ?? "";
        }

        public string GFN8(string module, string function, int hwnd, object factory, string arg)
        {
            IWin32Window owner = Owner(hwnd);
            DataFactory f = Factory(factory);
            switch (module + "/" + function)
            {
                case "BambooUIST/OpenJobSelectionDialog":
                    for (int i = 0; i < f.AllJobs.Count; i++)
                        if (Ask(owner, "Select Folder Pair", "Select \"" + f.AllJobs[i].Name + "\"?")) return f.AllJobs[i].Id;
                    return "";
                case "BambooUIST/OpenBatchSelectionDialog":
                    for (int i = 0; i < f.AllBatches.Count; i++)
                        if (Ask(owner, "Select Batch", "Select \"" + f.AllBatches[i].Name + "\"?")) return f.AllBatches[i].Id;
                    return "";
                default: throw Unknown(module, function);
            }
        }

        public int GFN9(string module, string function, int hwnd, string message, string details, int iconIndex)
        {
            if (module + "/" + function != "BambooMD/BambooMessageBox") throw Unknown(module, function);
            IWin32Window owner = Owner(hwnd);
            if (iconIndex == 10) return Ask(owner, message, details) ? 1 : 0;

            enumMsgBoxControl ctrl = (enumMsgBoxControl)(iconIndex & 0xF00);
            if (ctrl == 0)
            {
                MessageBoxIcon icon = iconIndex == 16 ? MessageBoxIcon.Error : iconIndex == 48 ? MessageBoxIcon.Warning : MessageBoxIcon.None;
                MessageBox.Show(owner, details, message, MessageBoxButtons.OK, icon);
                return 1;
            }

            // The nearest of the three button sets to the flags asked for.
            MessageBoxButtons buttons;
            if ((ctrl & (enumMsgBoxControl.MSGBOXCTRL_YES | enumMsgBoxControl.MSGBOXCTRL_NO)) != 0)
                buttons = (ctrl & enumMsgBoxControl.MSGBOXCTRL_CANCEL) != 0 ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            else
                buttons = MessageBoxButtons.RetryCancel;
            switch (MessageBox.Show(owner, details, message, buttons, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: return (int)enumMsgBoxResult.MSGBOX_YES;
                case DialogResult.No: return (int)enumMsgBoxResult.MSGBOX_NO;
                case DialogResult.Retry: return (int)enumMsgBoxResult.MSGBOX_RETRY;
                default: return (int)enumMsgBoxResult.MSGBOX_CANCEL;
            }
        }

        public void EFN0(string module, string args)
        {
            if (module != "BambooUISL") throw Unknown(module, "");
            if (args.StartsWith("/te ")) return; // Windows' task editor: a host, not stood in for.
            int space = args.LastIndexOf(' ');
            if (!args.StartsWith("/d JE:") && !args.StartsWith("/d BE:") || space < 6) throw new ArgumentException("Unknown arguments: " + args);
            ShowRun(args.Substring(6, space - 6), args.Substring(space + 1), args[3] == 'B');
        }

        private static bool Ask(IWin32Window owner, string caption, string text)
        {
            return MessageBox.Show(owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>The folder chosen, or null if cancelled.</summary>
        private static string Browse(IWin32Window owner, string description, string start)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog { Description = description, SelectedPath = start ?? "" })
            {
                DialogResult r = owner == null ? dlg.ShowDialog() : dlg.ShowDialog(owner);
                return r == DialogResult.OK ? dlg.SelectedPath : null;
            }
        }

        private static int CreateFolderPair(IWin32Window owner, DataFactory f)
        {
            string l1 = Browse(owner, "New Folder Pair: choose Location 1.", "");
            if (l1 == null) return 0;
            string l2 = Browse(owner, "New Folder Pair: choose Location 2.", "");
            if (l2 == null) return 0;

            string name = "New Folder Pair";
            for (int n = 2; f.AllJobs.GetJobByName(name) != null; n++) name = "New Folder Pair (" + n + ")";
            Job job = f.CreateJob();
            job.Name = name;
            job.Location1.Path = l1;
            job.Location2.Path = l2;
            f.SaveJob(job);
            return 1;
        }

        private static int EditFolderPair(IWin32Window owner, DataFactory f, string jobId)
        {
            Job job = f.AllJobs.get_ItemById(jobId);
            if (job == null) return 0;
            string l1 = Browse(owner, "\"" + job.Name + "\": choose Location 1.", job.Location1.Path);
            if (l1 == null) return 0;
            string l2 = Browse(owner, "\"" + job.Name + "\": choose Location 2.", job.Location2.Path);
            if (l2 == null) return 0;
            job.Location1.Path = l1;
            job.Location2.Path = l2;
            f.SaveJob(job);
            return 1;
        }

        private static int EditFilter(IWin32Window owner, Filter filter)
        {
            string text = "Filter: " + filter.FilterType + " by " + filter.FilterByType + "\n\nEnable this filter?";
            DialogResult r = MessageBox.Show(owner, text, "Filter", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (r == DialogResult.Cancel) return 0;
            filter.Enable = r == DialogResult.Yes;
            return 1;
        }

        private static int ShowHistory(IWin32Window owner, string id, bool isBatch)
        {
            DataFactory f = DataFactory.Instance;
            string name = isBatch ? f.AllBatches.get_ItemById(id)?.Name : f.AllJobs.get_ItemById(id)?.Name;
            List<HistoryEntry> runs = f.GetHistories(id, isBatch);
            StringBuilder text = new StringBuilder();
            if (runs == null || runs.Count == 0) text.Append("No history available.");
            else
                foreach (HistoryEntry h in runs)
                    text.AppendLine(h.StartTime + "  -  " + h.EndTime + "  " + StatusText(h.Status));
            MessageBox.Show(owner, text.ToString(), "History of \"" + name + "\"", MessageBoxButtons.OK, MessageBoxIcon.None);
            return 1;
        }

        /// <summary>Marks the folder pair (batch) scheduled or not; 0 when done, 1 when there is no such id.</summary>
        private static int SetScheduled(string id, bool isBatch, bool scheduled)
        {
            DataFactory f = DataFactory.Instance;
            if (isBatch)
            {
                Batch bat = f.AllBatches.get_ItemById(id);
                if (bat == null) return 1;
                bat.Scheduled = scheduled;
                f.SaveBatch(bat);
            }
            else
            {
                Job job = f.AllJobs.get_ItemById(id);
                if (job == null) return 1;
                job.Scheduled = scheduled;
                f.SaveJob(job);
            }
            return 0;
        }

        private static void ShowRun(string ownerId, string execId, bool isBatch)
        {
            DataFactory f = DataFactory.Instance;
            string name = null, text = null;
            if (isBatch)
            {
                Batch bat = f.AllBatches.get_ItemById(ownerId);
                BatchExecution be = bat == null ? null : bat.CurrentExecution;
                name = bat == null ? null : bat.Name;
                if (be != null && be.Id == execId)
                {
                    JobExecution je = be.CurrentIndex < 0 ? null : be[be.CurrentIndex];
                    text = "Status: " + StatusText(be.Status) + "\nFolder pair " + (be.CurrentIndex + 1) + " of " + bat.JobIds.Count
                        + (je == null ? "" : " (" + je.Name + ")") + "\nProgress: " + be.ProgressPercentage + "%";
                }
            }
            else
            {
                Job job = f.AllJobs.get_ItemById(ownerId);
                JobExecution je = job == null ? null : job.CurrentExecution;
                name = job == null ? null : job.Name;
                if (je != null && je.Id == execId)
                    text = "Status: " + StatusText(je.Status) + (je.StatusDesc == "" ? "" : " - " + je.StatusDesc)
                        + "\nEntries: " + je.EntryProcessed + " / " + je.EntryTotal + "\nBytes: " + je.ByteProgressStr;
            }
            if (text == null)
            {
                HistoryEntry h = f.GetHistory(execId);
                if (h == null) text = "No history available.";
                else
                {
                    name = name ?? h.Name;
                    text = "Start: " + h.StartTime + "\nEnd: " + h.EndTime + "\nStatus: " + StatusText(h.Status)
                        + (h.Error == "" && h.ErrorCode == 0 ? "" : "\nError " + h.ErrorCode + ": " + h.Error);
                }
            }
            MessageBox.Show(text, "Run of \"" + (name ?? ownerId) + "\"", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>EXECSTATUS_COMPLETED reads "Completed".</summary>
        private static string StatusText(ExecutionStatus s)
        {
            string n = s.ToString().Replace("EXECSTATUS_", "");
            return n.Substring(0, 1) + n.Substring(1).ToLowerInvariant();
        }
    }
}
