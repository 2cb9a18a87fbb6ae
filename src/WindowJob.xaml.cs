/*
 * Edits one folder pair in six tab pages, each loaded with the same Job. OK and Apply first ask
 * every page to validate, then let every page write its values into Job, and then save Job through
 * App.Core.BambooDataFactory. OK then closes the window, while Apply keeps it open. Cancel closes
 * without asking the pages to write.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Advanced editor of a folder pair: one tab a page, saved with OK or Apply.
    /// </summary>
    public partial class WindowJob : Window
    {
        /// <summary>
        /// The pages in tab order; SetValues walks this list, so validation and writing follow the
        /// tab order.
        /// </summary>
        private List<PageBase> pages = new List<PageBase>();
        private PageJobGeneral pageGeneral = new PageJobGeneral();
        private PageJobActions pageActions = new PageJobActions();

        public Job Job;

        public WindowJob(Job job)
        {
            InitializeComponent();

            // Tabs appear, load, validate and write in the order of these calls.
            AddTabPage(pageGeneral);
            AddTabPage(pageActions);
            AddTabPage(new PageJobFilters());
            AddTabPage(new PageJobOptions());
            AddTabPage(new PageJobMisc());
            AddTabPage(new PageJobBatches());

            // A new mode renames the location labels ("Source" and "Destination" for Backup).
            pageActions.ModeChanged += (sender, e) => pageGeneral.RefreshLocLabels(pageActions.SelectedMode);

            // The mode handler is hooked before the pages load, so a mode change raised while
            // loading already updates the labels.
            this.Job = job;
            foreach (PageBase page in pages)
            {
                page.Load(this.Job);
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
            pages.Add(page);
        }

        /// <summary>
        /// Every page must pass before any page writes, so one failure leaves Job unchanged.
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

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (SetValues())
            {
                // Reached only after every page has passed and written, so a failing page keeps
                // the window open with nothing saved.
                App.Core.BambooDataFactory.SaveJob(Job);
                this.Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            if (SetValues())
            {
                // Apply keeps the window and Job, so a later OK or Apply saves the same Job again.
                App.Core.BambooDataFactory.SaveJob(Job);
            }
        }
    }
}
