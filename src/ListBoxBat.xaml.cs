/*
 * Shows every batch from the data factory as a list of UIBat rows and sends list commands to
 * App.Core for the selected row. The constructor subscribes to core batch events. Add, save and
 * delete events rebuild the whole list through Load. Execution, pause and progress events only
 * call Refresh on each existing row, so the bound status text updates in place. Load restores the
 * selection by batch id after each rebuild, and when it is raised from another thread it moves
 * itself onto the UI thread. Most commands act on Bats.SelectedItem and do nothing when no row is
 * selected.
 */
namespace Bamboo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class ListBoxBat : UserControl
    {
        /// <summary>
        /// Delegates are kept in fields so the finalizer removes the same handlers the constructor
        /// added. handler1 serves events with one string argument, handler2 events with two, and
        /// handler4 events with four.
        /// </summary>
        OnTEvent<string> handler1;
        OnTEvent2<string, string> handler2;
        OnTEvent4<string, string, string, string> handler4;

        /// <summary>
        /// Row collection used by the view; it is also the lock object shared by Load and the two
        /// refresh handlers.
        /// </summary>
        private UICollection<BambooData.Batch, UIBat> _bats
            = new UICollection<BambooData.Batch, UIBat>();

        public UICollection<BambooData.Batch, UIBat> Bats
        {
            get
            {
                return _bats;
            }
        }

        /// <summary>
        /// Selection as tracked by the collection; it is null when no row is selected, and that is
        /// the guard most commands below check.
        /// </summary>
        public UIBat SelectedItem
        {
            get
            {
                return Bats.SelectedItem;
            }
        }

        public ListBoxBat()
        {
            InitializeComponent();

            handler1 = new OnTEvent<string>(this.evtHandler_OnNotify1);
            handler2 = new OnTEvent2<string, string>(this.evtHandler_OnNotify2);
            handler4 = new OnTEvent4<string, string, string, string>(this.evtHandler_OnNotify4);
            App.Core.evtHandler.OnBatAdded += handler1;
            App.Core.evtHandler.OnBatSaved += handler1;
            App.Core.evtHandler.OnBatDeleted += handler1;

            App.Core.evtHandler.OnBatExecChanged += handler2;
            App.Core.evtHandler.OnBatExecStatusChanged += handler2;
            App.Core.evtHandler.OnBatExecPauseChanged += handler2;
            App.Core.evtHandler.OnBatExecProgressed += handler2;

            App.Core.evtHandler.OnBatJobExecStatusChanged += handler4;
            App.Core.evtHandler.OnBatJobExecPauseChanged += handler4;
            App.Core.evtHandler.OnBatJobExecProgressed += handler4;
            App.Core.evtHandler.OnBatJobExecAnalyzeProgressed += handler4;


            // Fills the list once at construction; later changes arrive through the subscribed
            // events.
            Load();
        }

        ~ListBoxBat()
        {
            App.Core.evtHandler.OnBatAdded -= handler1;
            App.Core.evtHandler.OnBatSaved -= handler1;
            App.Core.evtHandler.OnBatDeleted -= handler1;

            App.Core.evtHandler.OnBatExecChanged -= handler2;
            App.Core.evtHandler.OnBatExecStatusChanged -= handler2;
            App.Core.evtHandler.OnBatExecPauseChanged -= handler2;
            App.Core.evtHandler.OnBatExecProgressed -= handler2;

            App.Core.evtHandler.OnBatJobExecStatusChanged -= handler4;
            App.Core.evtHandler.OnBatJobExecPauseChanged -= handler4;
            App.Core.evtHandler.OnBatJobExecProgressed -= handler4;
            App.Core.evtHandler.OnBatJobExecAnalyzeProgressed -= handler4;
        }

        /// <summary>
        /// Any add, save or delete of a batch rebuilds the whole list, because rows may have
        /// appeared or disappeared; the event argument is not used.
        /// </summary>
        void evtHandler_OnNotify1(object sender, TEventArgs<string> e)
        {
            Load();
        }

        /// <summary>
        /// Execution events only change the state of existing batches, so each row re-reads its
        /// current execution and the list is not rebuilt; the arguments are ignored and all rows
        /// are refreshed.
        /// </summary>
        void evtHandler_OnNotify2(object sender, TEventArgs2<string, string> e)
        {
            // Load clears and refills the rows under this lock on the UI thread.
            lock (_bats)
            {
                foreach (UIBat i in Bats)
                {
                    i.Refresh();
                }
            }
        }

        /// <summary>
        /// Job-level execution events take the same path as batch-level ones: all rows refresh,
        /// since a row's JobExec is derived from its batch's current execution.
        /// </summary>
        void evtHandler_OnNotify4(object sender, TEventArgs4<string, string, string, string> e)
        {
            // Load clears and refills the rows under this lock on the UI thread.
            lock (_bats)
            {
                foreach (UIBat i in Bats)
                {
                    i.Refresh();
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from AllBatches and keeps the selection: ids of selected rows are
        /// collected first, the collection is cleared, and each batch is re-added with its selected
        /// flag set when its id is in that list. Example: rows A (selected) and B, then batch C is
        /// added; after Load the three rows come back in AllBatches order with A still selected. A
        /// selected batch that was deleted matches nothing.
        /// </summary>
        public void Load()
        {
            if (this.Dispatcher.CheckAccess())
            {
                lock (_bats)
                {
                    List<string> selectedItemIds = new List<string>();
                    foreach (UIBat i in Bats)
                    {
                        if (i.IsSelected)
                        {
                            selectedItemIds.Add(i.Item.Id);
                        }
                    }

                    Bats.Clear();

                    BambooData.BatchCollection bc = App.Core.BambooDataFactory.AllBatches;
                    for (int i = 0; i < bc.Count; i++)
                    {
                        Bats.Add(bc[i], selectedItemIds.Contains(bc[i].Id));
                    }
                }
            }
            else
            {
                // Off the UI thread the rebuild is queued to the dispatcher and this call returns
                // before it runs; the queued call passes the CheckAccess test and takes the first
                // branch.
                Dispatcher.BeginInvoke(
                         new Action(() =>
                         {
                             Load();
                         }
                         ));
            }
        }

        /// <summary>
        /// After OpenBat returns, NotifyChange on the same row makes its bindings re-read the
        /// batch.
        /// </summary>
        public void Open()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.OpenBat(Application.Current.MainWindow, Bats.SelectedItem.Item);
                Bats.NotifyChange(Bats.SelectedItem);
            }
        }

        /// <summary>
        /// useDefaultOptions is passed through unchanged; cmdRun passes true and cmdRunWithOptions
        /// passes false.
        /// </summary>
        public void Run(bool useDefaultOptions)
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.RunBat(Application.Current.MainWindow, Bats.SelectedItem.Item.Id, useDefaultOptions);
            }
        }

        public void Stop()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.StopBat(Application.Current.MainWindow, Bats.SelectedItem.Item.Id);
            }
        }

        public void Pause()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.PauseBat(Application.Current.MainWindow, Bats.SelectedItem.Item.Id);
            }
        }

        public void Resume()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.ResumeBat(Application.Current.MainWindow, Bats.SelectedItem.Item.Id);
            }
        }
        
        public void ViewHistory()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.ViewBatHistory(Application.Current.MainWindow, Bats.SelectedItem.Item.Id);
            }
        }

        /// <summary>
        /// Adds the copy returned by CopyBat to the list and selects it; a null result from Add
        /// leaves the selection as it was.
        /// </summary>
        public void Copy()
        {
            if (Bats.SelectedItem != null)
            {
                UIBat b = Bats.Add(App.Core.CopyBat(Application.Current.MainWindow, Bats.SelectedItem.Item.Id));
                if (b != null)
                {
                    b.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The row is removed only when DeleteBat reports success, and the selection is then
        /// cleared so later commands see no selected row.
        /// </summary>
        public void Delete()
        {
            if (Bats.SelectedItem != null)
            {
                if (App.Core.DeleteBat(Application.Current.MainWindow, Bats.SelectedItem.Item.Id))
                {
                    Bats.Remove(Bats.SelectedItem);
                    Bats.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Each schedule command refreshes the selected row afterwards, so IsScheduled and the
        /// other bound properties are raised again.
        /// </summary>
        public void CreateSchedule()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.CreateBatSchedule(Bats.SelectedItem.Item.Id);
                Bats.SelectedItem.Refresh();
            }
        }

        public void EditSchedule()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.EditBatSchedule(Bats.SelectedItem.Item.Id);
                Bats.SelectedItem.Refresh();
            }
        }

        public void DeleteSchedule()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.DeleteBatSchedule(Application.Current.MainWindow, Bats.SelectedItem.Item.Id);
                Bats.SelectedItem.Refresh();
            }
        }

        public void CreateShortcut()
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.CreateShortcut(Bats.SelectedItem.Item.Id, true);
            }
        }

        /// <summary>
        /// Expand and collapse apply to every row, selected or not.
        /// </summary>
        public void ExpandAll()
        {
            foreach (UIBat i in Bats)
            {
                i.IsExpanded = true;
            }
        }

        public void CollapseAll()
        {
            foreach (UIBat i in Bats)
            {
                i.IsExpanded = false;
            }
        }

        public void ToggleCurrentBatDetail()
        {
            if (Bats.SelectedItem != null)
            {
                Bats.SelectedItem.IsExpanded = !Bats.SelectedItem.IsExpanded;
            }
        }

        /// <summary>
        /// The click handlers below each forward to the matching public method, so outside callers
        /// and these handlers run the same code.
        /// </summary>
        private void cmdOpenBat(object sender, RoutedEventArgs e)
        {
            this.Open();
        }

        private void cmdDelete(object sender, RoutedEventArgs e)
        {
            this.Delete();
        }

        private void cmdCopyBat(object sender, RoutedEventArgs e)
        {
            this.Copy();
        }

        private void cmdRun(object sender, RoutedEventArgs e)
        {
            this.Run(true);
        }

        private void cmdRunWithOptions(object sender, RoutedEventArgs e)
        {
            this.Run(false);
        }

        private void cmdViewHistory(object sender, RoutedEventArgs e)
        {
            this.ViewHistory();
        }

        private void cmdCreateSchedule(object sender, RoutedEventArgs e)
        {
            this.CreateSchedule();
        }

        private void cmdEditSchedule(object sender, RoutedEventArgs e)
        {
            this.EditSchedule();
        }

        private void cmdDeleteSchedule(object sender, RoutedEventArgs e)
        {
            this.DeleteSchedule();
        }

        private void cmdCreateShortcut(object sender, RoutedEventArgs e)
        {
            this.CreateShortcut();
        }

        #region Execution
        /// <summary>
        /// Unlike the other execution commands, this one passes the whole Batch rather than its id,
        /// and it has no public counterpart.
        /// </summary>
        private void cmdViewRunningDetail(object sender, RoutedEventArgs e)
        {
            if (Bats.SelectedItem != null)
            {
                App.Core.OpenBatLastRun(Application.Current.MainWindow, Bats.SelectedItem.Item);
            }
        }

        private void cmdPause(object sender, RoutedEventArgs e)
        {
            this.Pause();
        }

        private void cmdResume(object sender, RoutedEventArgs e)
        {
            this.Resume();
        }

        private void cmdStop(object sender, RoutedEventArgs e)
        {
            this.Stop();
        }
        #endregion
    }
}
