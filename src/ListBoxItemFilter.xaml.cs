/*
 * List item control whose data context is a UIFilter; double-clicking it opens the filter's item
 * in a dialog owned by the main window and then rebinds the control so the edited values appear.
 */
using System.Windows.Controls;
using System.Windows.Input;
using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for ListBoxItemFilter.xaml
    /// </summary>
    public partial class ListBoxItemFilter : UserControl
    {
        //===========================================================================================
        // Properties
        //===========================================================================================
        public UIFilter filter { get { return DataContext != null ? (UIFilter) DataContext : null ; } }
        //===========================================================================================
        // Constructor -- Public
        //===========================================================================================
        public ListBoxItemFilter()
        {
            InitializeComponent();
        }
        //===========================================================================================
        // Event handlers
        //===========================================================================================
        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The filter property reads DataContext, so the edit acts on whichever UIFilter this
            // list item is currently bound to.
            App.Core.OpenFilter(System.Windows.Application.Current.MainWindow, filter.Item);
            // Refresh UI
            object dc = DataContext;
            // Assigning the same object back would not raise a change, so clearing it first forces
            // every binding to re-read the edited filter.
            DataContext = null;
            DataContext = dc;
        }
    }
}
