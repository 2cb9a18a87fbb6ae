/*
 * Dialog for creating or editing a batch through tab pages. The constructor takes the given batch
 * or makes a new one, optionally appends a job id, then loads every page from it. The OK,
 * OK-and-run and Apply buttons validate all pages, then write their values into Bat and save it
 * through the data factory. Callers read Bat and RunBat after the window closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using BambooData;

namespace Bamboo
{
    public partial class WindowBat : Window
    {
        #region data

        private List<PageBase> pages = new List<PageBase>();

        //
        // output params (read these after window closes)
        //
        public Batch Bat;
        public bool RunBat;

        #endregion

        #region initialization

        public WindowBat(Batch bat, string jobId)
        {
            InitializeComponent();

            //
            // add pages
            //
            AddTabPage(new PageBatGeneral());
            AddTabPage(new PageBatMisc());
            //
            // load values
            //
            this.Bat = bat;
            // A null batch means creation. Apply is hidden, so the first save happens only when
            // the dialog closes through OK or OK-and-run.
            if (this.Bat == null)
            {
                //
                // new batch
                //
                this.buttonApply.Visibility = Visibility.Collapsed;
                this.Bat = App.Core.BambooDataFactory.CreateBatch();
                string name = "New Batch";
                BambooData.Batch batch = App.Core.BambooDataFactory.AllBatches.GetBatchByName(name);
                // Finds the first unused name. If "New Batch" and "New Batch (1)" exist, the loop
                // stops at "New Batch (2)".
                for (int i = 1; batch != null; ++i)
                {
                    name = "New Batch (" + i + ")";
                    batch = App.Core.BambooDataFactory.AllBatches.GetBatchByName(name);
                }
                this.Bat.Name = name;
            }
            // The job id is appended before the pages load, so they show it.
            if (jobId != null)
            {
                //
                // add job
                //
                this.Bat.JobIds.Add(jobId);
            }
            // Runs after the name and job are set, so each page displays the final state.
            foreach (PageBase page in pages)
            {
                page.Load(this.Bat);
            }
        }

        private void AddTabPage(PageBase page)
        {
            TabItem item = new TabItem();
            item.Header = page.Title;
            // NaN lets WPF size the tab header to its content.
            item.Height = double.NaN;
            this.tabControl.Items.Add(item);
            item.Content = page;
            // The list order is the tab order, which SetValues uses.
            pages.Add(page);
        }

        #endregion

        #region logic

        /// <summary>
        /// Checks every page before any page writes. On the first invalid page it returns false and
        /// Bat receives no new values.
        /// </summary>
        private bool SetValues()
        {
            foreach (PageBase page in pages)
            {
                if (!page.Validate())
                {
                    return false;
                }
            }
            foreach (PageBase page in pages)
            {
                page.SetValues();
            }
            return true;
        }

        #endregion

        #region UI events

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (SetValues())
            {
                App.Core.BambooDataFactory.SaveBatch(Bat);
                this.Close();
            }
        }

        private void ButtonOKRun_Click(object sender, RoutedEventArgs e)
        {
            if (SetValues())
            {
                App.Core.BambooDataFactory.SaveBatch(Bat);
                // Only this path sets RunBat to true. Cancel leaves it false.
                this.RunBat = true;
                this.Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves and keeps the dialog open for further edits.
        /// </summary>
        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            if (SetValues())
            {
                App.Core.BambooDataFactory.SaveBatch(Bat);
            }
        }

        #endregion
    }
}
