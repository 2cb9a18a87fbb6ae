/*
 * An options page for a Batch: Load copies the batch's finish command and power-off choice into
 * the controls, and SetValues writes them back into the same Batch. The schedule buttons call into
 * App.Core and then re-read Bat.Scheduled. Load must run first, as SetValues, RefreshButtons and
 * the button handlers all read Bat.
 */
using System.Windows.Controls;
using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for PageBatMisc.xaml
    /// </summary>
    public partial class PageBatMisc : PageBase
    {
        private Batch Bat;

        public PageBatMisc()
        {
            InitializeComponent();

            // The four power-off choices added here are the only values the combo can hand to
            // SetValues.
            comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_NONE));
            comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_SHUTDOWN));
            comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_SUSPEND));
            comboExecFinish.Items.Add(EnumItem<PowerOffOption>.CreateEnumItem(PowerOffOption.POWEROFF_HIBERNATE));
        }

        public override string Title
        {
            get { return "Misc"; }
        }

        public override void Load(object o)
        {
            Bat = (Batch)o;


            checkRunCmd.IsChecked = Bat.Options.RunCmdUponFinish;
            textCmd.Text = Bat.Options.Cmd;
             comboExecFinish.SelectedValue=Bat.Options.PowerOffUponFinish;

            RefreshButtons();
        }

        /// <summary>
        /// Create is usable only while the batch has no schedule, and edit and delete only while it
        /// has one; for example, Scheduled false enables just Create.
        /// </summary>
        private void RefreshButtons()
        {
            buttonSchCreate.IsEnabled = !Bat.Scheduled;
            buttonSchEdit.IsEnabled = Bat.Scheduled;
            buttonSchDelete.IsEnabled = Bat.Scheduled;
        }

        /// <summary>
        /// Nothing on this page can be rejected, so it always passes.
        /// </summary>
        public override bool Validate()
        {
            return true;
        }

        public override void SetValues()
        {
            Bat.Options.RunCmdUponFinish =checkRunCmd.IsChecked??false;
            Bat.Options.Cmd=textCmd.Text;
            // The cast assumes an entry is selected and that it yields a PowerOffOption.
            Bat.Options.PowerOffUponFinish=(PowerOffOption)comboExecFinish.SelectedValue;
        }

        private void buttonSchCreate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Refreshing afterwards re-reads Bat.Scheduled, so the buttons follow whatever state
            // the call left.
            App.Core.CreateBatSchedule(Bat.Id);
            RefreshButtons();
        }

        private void buttonSchEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.Core.EditBatSchedule(Bat.Id);
            RefreshButtons();
        }

        private void buttonSchDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.Core.DeleteBatSchedule(ParentWindow, Bat.Id);
            RefreshButtons();
        }

        private void buttonShortcut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.Core.CreateShortcut(Bat.Id, true);
        }
    } //end of PageBatMisc
} //end of namespace
