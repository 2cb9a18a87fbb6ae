/*
 * Edits a folder pair's filters as one tab of the folder pair editor. Load gives the filter list
 * box a copy of the job's filters, and the Add, Edit and Delete buttons change only that copy.
 * SetValues writes the copy back to the job, so no edit reaches the job until the window calls
 * SetValues. Validate always passes.
 */
using System.Windows;
using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for PageJobFilters.xaml
    /// </summary>
    public partial class PageJobFilters : PageBase
    {
        private Job Job;

        public PageJobFilters()
        {
            InitializeComponent();
        }

        #region implement abstract interface

        public override string Title
        {
            get { return "Filters"; }
        }

        public override void Load(object o)
        {
            base.Load(o);

            // Load must receive a Job; any other object makes this cast throw.
            Job = (Job)o;

            listboxFilter.Filters = Job.CloneFilters();

        }

        public override bool Validate()
        {
            return true;
        }

        public override void SetValues()
        {
            Job.Filters = listboxFilter.Filters;
        }

        #endregion

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            listboxFilter.Add();
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            listboxFilter.Edit();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            listboxFilter.Delete();
        }

    } //end of PageJobFilters
} //end of namespace
