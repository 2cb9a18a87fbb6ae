/*
 * Main window code that keeps two list controls, one for jobs and one for batches, and shows one
 * at a time inside borderList according to the View property. Menu and toolbar handlers read View
 * and forward each action to the matching list control, so most commands act on whichever list is
 * visible. Actions that open dialogs or change stored data go through App.Core with this window
 * passed along. On construction the window shows itself and, if no jobs exist yet, prompts the
 * user to create one.
 */
using System;
using System.Windows;
using System.ComponentModel;
using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        //===========================================================================================
        // Enums
        //===========================================================================================
        public enum ViewEnum
        {
            Job,
            Bat
        }
        
        //===========================================================================================
        // Properties
        //===========================================================================================
        public event PropertyChangedEventHandler PropertyChanged;

        private ViewEnum _view;
        /// <summary>
        /// The setter has no equality check, so assigning the current view still syncs both radio
        /// buttons, calls SwitchView and raises View.
        /// </summary>
        public ViewEnum View
        {
            get { return _view; }
            set
            {
                _view = value;
                radioJob.IsChecked = (value == ViewEnum.Job);
                radioBat.IsChecked = (value == ViewEnum.Bat);
                SwitchView();
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("View"));
            }
        }

        /// <summary>
        /// Both collections come from the list controls, so they stay available whichever view is
        /// shown.
        /// </summary>
        public UICollection<Job, UIJob> Jobs { get { return listboxJob.Jobs; } }
        public UICollection<Batch, UIBat> Bats { get { return listboxBat.Bats; } }

        //===========================================================================================
        // Members
        //===========================================================================================
        private ListBoxJob listboxJob = new ListBoxJob();
        /// <summary>
        /// Both list controls are created once and kept; switching views only swaps which one
        /// borderList holds, so each keeps its loaded items and selection.
        /// </summary>
        private ListBoxBat listboxBat = new ListBoxBat();

        //===========================================================================================
        // Constructor -- Public
        //===========================================================================================
        public WindowMain()
        {
            // Must run before View is set, because the View setter touches radioJob, radioBat and
            // borderList defined in XAML.
            InitializeComponent();

            // Show/Hide pages
            radioJob.IsChecked = true;
            // _view already defaults to Job, but the assignment still runs the setter, which
            // places listboxJob into the still empty borderList.
            View = ViewEnum.Job;

            // Show
            Show();

            // If no job
            if (App.Core.BambooDataFactory.AllJobs.Count <= 0)
            {
                // The window has been shown just above so it can own this message box and the new
                // job dialog that follows.
                App.Core.BambooMsgBox(this, "No Folder Pair defined.",
                    "To start syncing or backuping files and folders, define a Folder Pair.", 
                    GUIControl.MsgBoxIcon.Error);

                // Then new job
                App.Core.NewJob(this);
            }
        }

        //===========================================================================================
        // Events handlers
        //===========================================================================================
        private void cmdAbout(object sender, RoutedEventArgs e)
        {
            // Opened modally with this window as owner, so the main window is blocked until About
            // closes.
            WindowAbout wi = new WindowAbout();
            wi.Owner = this;
            wi.ShowDialog();
        }
        private void cmdUpdate(object sender, RoutedEventArgs e)
        {
            // Opens the page with the shell's default handler; marking the event handled stops it
            // from routing further.
            System.Diagnostics.Process.Start("http://www.sync-vendor.example/Download.aspx");
            e.Handled = true;
        }
        private void cmdSupport(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.sync-vendor.example/Support.aspx");
            e.Handled = true;
        }
        private void cmdFAQ(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.sync-vendor.example/channel/index.php/faq/");
            e.Handled = true;
        }
        private void cmdWebsite(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.sync-vendor.example/");
            e.Handled = true;
        }
        private void cmdHelp(object sender, RoutedEventArgs e) 
        {
            System.Diagnostics.Process.Start("http://www.sync-vendor.example/channel/index.php/online-help-home/");
            e.Handled = true;
        }
        private void cmdReg(object sender, RoutedEventArgs e)
        {
            // Registration is handled by App.Core, passing this window.
            App.Core.Register(this);
        }
        private void cmdExit(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not only this window.
            Application.Current.Shutdown();
        }
        private void cmdNewJob(object sender, RoutedEventArgs e)
        {
            App.Core.NewJob(this);
        }
        private void cmdNewBat(object sender, RoutedEventArgs e)
        {
            // New batch without a preselected job; compare cmdNewBatchUsingJob, which passes a job
            // Id.
            App.Core.NewBat(this);
        }
        private void SwitchView()
        {
            // For example, with View Job and listboxJob already shown, type matches the child's
            // type and the method returns without touching borderList; a value outside the enum
            // leaves type null, so the check never matches and the child is cleared.
            Type type = null;
            switch (View)
            {
                case ViewEnum.Job: type = typeof(ListBoxJob); break;
                case ViewEnum.Bat: type = typeof(ListBoxBat); break;
            }

            // Don't switch if not needed
            if (borderList.Child != null && borderList.Child.GetType() == type) return;

            // Switch control child
            borderList.Child =
                View == ViewEnum.Job ? listboxJob :
                View == ViewEnum.Bat ? (UIElement)listboxBat : 
                null;
        }
        private void cmdOpenBat(object sender, RoutedEventArgs e)
        {
            // Opening only acts while the batch view is shown; in the job view this command does
            // nothing.
            if (View == ViewEnum.Bat)
            {
                listboxBat.Open();
            }
        }
        private void cmdOpenJobAdvance(object sender, RoutedEventArgs e)
        {
            // Each job open command is ignored unless the job list is the visible one.
            if (View == ViewEnum.Job)
            {
                listboxJob.OpenAdvance();
            }
        }
        private void cmdOpenJobWizard(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job)
            {
                listboxJob.OpenWizard();
            }
        }
        private void cmdToolsOptions(object sender, RoutedEventArgs e)
        {
            App.Core.OpenOptions(this); 
        }
        private void cmdExpandAll(object sender, RoutedEventArgs e)
        {
            // Expand, collapse and detail toggling act on the visible list only; the two checks
            // are exclusive, so at most one list is called.
            if (View == ViewEnum.Job)
            {
                listboxJob.ExpandAll();
            }
            if (View == ViewEnum.Bat)
            {
                listboxBat.ExpandAll();
            }
        }
        private void cmdCollapseAll(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job)
            {
                listboxJob.CollapseAll();
            }
            if (View == ViewEnum.Bat)
            {
                listboxBat.CollapseAll();
            }
        }
        private void cmdToggleDetails(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job)
            {
                listboxJob.ToggleCurrentJobDetail();
            }
            if (View == ViewEnum.Bat)
            {
                listboxBat.ToggleCurrentBatDetail();
            }
        }
        
        private void cmdViewJobs(object sender, RoutedEventArgs e)
        {
            View = ViewEnum.Job;
        }
        private void cmdViewBats(object sender, RoutedEventArgs e)
        {
            View = ViewEnum.Bat;
        }
        private void cmdRun(object sender, RoutedEventArgs e)
        {
            // The plain run passes true and the run-with-options handler passes false to the same
            // Run method of the visible list.
            if (View == ViewEnum.Job) listboxJob.Run(true);
            if (View == ViewEnum.Bat) listboxBat.Run(true);
        }
        private void cmdRunWithOptions(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.Run(false);
            if (View == ViewEnum.Bat) listboxBat.Run(false);
        }
        private void cmdViewHistory(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.ViewHistory();
            if (View == ViewEnum.Bat) listboxBat.ViewHistory();
        }
        private void cmdCopy(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.Copy();
            if (View == ViewEnum.Bat) listboxBat.Copy();
        }
        private void cmdDelete(object sender, RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.Delete();
            if (View == ViewEnum.Bat) listboxBat.Delete();
        }
        private void cmdRefresh(object sender, RoutedEventArgs e)
        {
            // Refresh reloads only the visible list; the hidden one keeps what it last loaded.
            if (View == ViewEnum.Job) listboxJob.Load(); 
            if (View == ViewEnum.Bat) listboxBat.Load();
        }
        private void cmdCreateShortcut(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shortcut and schedule commands follow the same pattern, forwarding to the visible
            // list.
            if (View == ViewEnum.Job) listboxJob.CreateShortcut();
            if (View == ViewEnum.Bat) listboxBat.CreateShortcut();
        }
        private void cmdCreateSchedule(object sender, System.Windows.RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.CreateSchedule();
            if (View == ViewEnum.Bat) listboxBat.CreateSchedule();
        }
        private void cmdEditSchedule(object sender, System.Windows.RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.EditSchedule();
            if (View == ViewEnum.Bat) listboxBat.EditSchedule();
        }
        private void cmdDeleteSchedule(object sender, System.Windows.RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.DeleteSchedule();
            if (View == ViewEnum.Bat) listboxBat.DeleteSchedule();
        }
        private void cmdResume(object sender, System.Windows.RoutedEventArgs e)
        {
            // Resume, stop and pause are likewise forwarded to the visible list only.
            if (View == ViewEnum.Job) listboxJob.Resume();
            if (View == ViewEnum.Bat) listboxBat.Resume();
        }
        private void cmdStop(object sender, System.Windows.RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.Stop();
            if (View == ViewEnum.Bat) listboxBat.Stop();
        }
        private void cmdPause(object sender, System.Windows.RoutedEventArgs e)
        {
            if (View == ViewEnum.Job) listboxJob.Pause();
            if (View == ViewEnum.Bat) listboxBat.Pause();
        }
        private void cmdNewBatchUsingJob(object sender, System.Windows.RoutedEventArgs e)
        {
            // If selection is not null
            if (listboxJob.SelectedItem != null)
            {
                // This reads the job list's selection even while the batch view is shown, since
                // listboxJob is kept alive; the new batch is created from the selected job's Id,
                // and nothing happens without a selection.
                App.Core.NewBat(this, listboxJob.SelectedItem.Item.Id);
            }
        }
        private void cmdViewRunningDetail(object sender, RoutedEventArgs e)
        {
            // Shows the last run of the selected job or batch in the visible list; with no
            // selection in that list the command does nothing.
            if (View == ViewEnum.Job && listboxJob.SelectedItem != null) App.Core.OpenJobLastRun(this, listboxJob.SelectedItem.Item);
            if (View == ViewEnum.Bat && listboxBat.SelectedItem != null) App.Core.OpenBatLastRun(this, listboxBat.SelectedItem.Item);
        }
    }
}
