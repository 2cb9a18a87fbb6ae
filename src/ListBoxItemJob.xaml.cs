/*
 * Job row control bound to a UIJob DataContext: expanding shows the detail panel, double-clicking
 * opens the job editor, raises OnChanged and rebinds the row, and the last-run command opens the
 * job's last run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for ListBoxItemJob.xaml
    /// </summary>
    public partial class ListBoxItemJob : UserControl
    {
        public ListBoxItemJob()
        {
            InitializeComponent();
        }

        public event OnTEvent<UIJob> OnChanged;

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (panelDetail != null)
                panelDetail.Visibility = Visibility.Visible;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (panelDetail != null)
                panelDetail.Visibility = Visibility.Collapsed;
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //edit this job now
            App.Core.OpenJob(Application.Current.MainWindow,
                ((UIJob)DataContext).Item);

            // Listeners are notified only after OpenJob returns, so they see the job as edited.
            if (OnChanged != null)
                OnChanged(this, new TEventArgs<UIJob>((UIJob)DataContext));

            //refresh ui
            var r = DataContext;
            // Setting DataContext to null and back to the same object forces every binding in the
            // row to re-read the job after the edit.
            DataContext = null;
            DataContext = r;
        }

        private void cmdLastRun(object sender, RoutedEventArgs e)
        {
            App.Core.OpenJobLastRun(Application.Current.MainWindow,
                 ((UIJob)DataContext).Item);
        }
    } //end of ListBoxItemJob
} //end of namespace
