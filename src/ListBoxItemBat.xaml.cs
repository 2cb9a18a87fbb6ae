/*
 * A list entry for a batch whose DataContext is a UIBat: expanding shows a detail panel,
 * double-clicking opens the batch in the editor and then notifies OnChanged listeners, and a
 * command opens the batch's last run.
 */
using System.Windows.Controls;
using System.Windows.Input;
using BambooData;
using System.Windows;
using System.Security;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for ListBoxItemBat.xaml
    /// </summary>
    public partial class ListBoxItemBat : UserControl
    {
        public ListBoxItemBat()
        {
            InitializeComponent();
        }

        public event OnTEvent<UIBat> OnChanged;

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // The null check keeps the handler from failing if it fires before panelDetail has
            // been assigned.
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
            //edit this bat now
            App.Core.OpenBat(Application.Current.MainWindow,
                ((UIBat)DataContext).Item);

            // Raised after OpenBat returns, carrying the same UIBat that was passed to the editor.
            if (OnChanged != null)
                OnChanged(this, new TEventArgs<UIBat>((UIBat)DataContext));

            //refresh ui
            var r = DataContext;
            // Clearing and restoring the same DataContext makes the bindings read the item again,
            // so edits show without a new object.
            DataContext = null;
            DataContext = r;
        }

        private void cmdLastRun(object sender, RoutedEventArgs e)
        {
            App.Core.OpenBatLastRun(Application.Current.MainWindow,
                 ((UIBat)DataContext).Item);
        }

    } //end of ListBoxItemBat
} //end of namespace  
