/*
 * Shows and edits four session options: two tray-icon flags as check boxes, and the execution
 * priority and history size as text. Load reads the stored strings. Validate requires both text
 * fields to parse as integers, with a priority from 1 to 5 and a history of at least 1. SetValues
 * writes the values back, with the flags stored as "TRUE" or "FALSE". The bubble check box is
 * enabled only while the tray-icon box is ticked, and this is refreshed after load, after reset
 * and on each tray-icon click.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bamboo
{
    public partial class PageOptionGeneral : PageBase
    {
        public PageOptionGeneral()
        {
            InitializeComponent();
        }

        public override string Title { get { return "General"; } }

        public override void Load(object o)
        {
            base.Load(o);

            // GetTruthValue turns each stored option string into the check box's boolean.
            checkTrayIcon.IsChecked = BambooCore.GetTruthValue(App.Core.BambooCtrlSession.get_Options("UseTrayIcon"));
            checkDisableBubble.IsChecked = BambooCore.GetTruthValue(App.Core.BambooCtrlSession.get_Options("DisableTrayIconBubble"));

            // The raw stored strings are shown as they are; they are checked only when Validate
            // runs.
            textPriority.Text = App.Core.BambooCtrlSession.get_Options("ExecutionPriority");
            textHistory.Text = App.Core.BambooCtrlSession.get_Options("MaxLog");

            RefreshCheckboxes();
        }

        public override bool Validate()
        {
            if (textPriority.Text.Trim() == "")
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Options", "Execution priority must be an integer within 1 - 5 range.", GUIControl.MsgBoxIcon.Error);
                return false;
            }

            int nPriority;
            // The text is trimmed before parsing, so " 3 " passes; "abc" fails here, and "0" or
            // "6" fail the range check, all with the same message.
            if (!Int32.TryParse(textPriority.Text.Trim(), out nPriority))
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Options", "Execution priority must be an integer within 1 - 5 range.", GUIControl.MsgBoxIcon.Error);
                return false;
            }
            if (nPriority < 1 || nPriority > 5)
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Options", "Execution priority must be an integer within 1 - 5 range.", GUIControl.MsgBoxIcon.Error);
                return false;
            }
            // For example, "0" and "-3" parse but fail the check below, while "10" passes.
            if (textHistory.Text.Trim() == "")
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Options", "Number of execution history must be an integer greater than zero.", GUIControl.MsgBoxIcon.Error);
                return false;
            }
            // The history count must be 1 or more, with no upper limit below Int32.MaxValue.
            int nHistory;
            if (!Int32.TryParse(textHistory.Text.Trim(), out nHistory))
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Options", "Number of execution history must be an integer greater than zero.", GUIControl.MsgBoxIcon.Error);
                return false;
            }
            if (nHistory < 1)
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Options", "Number of execution history must be an integer greater than zero.", GUIControl.MsgBoxIcon.Error);
                return false;
            }

            return true;
        }

        public override void SetValues()
        {
            App.Core.BambooCtrlSession.set_Options("UseTrayIcon", (checkTrayIcon.IsChecked==true) ? "TRUE" : "FALSE");
            App.Core.BambooCtrlSession.set_Options("DisableTrayIconBubble", (checkDisableBubble.IsChecked == true) ? "TRUE" : "FALSE");

            // The untrimmed text is stored, so " 3 " is saved with its spaces even though Validate
            // trimmed it.
            App.Core.BambooCtrlSession.set_Options("ExecutionPriority", textPriority.Text);
            App.Core.BambooCtrlSession.set_Options("MaxLog", textHistory.Text);
        }

        private void RefreshCheckboxes()
        {
            // A disabled bubble box keeps its checked state, and SetValues still saves that state.
            checkDisableBubble.IsEnabled = (checkTrayIcon.IsChecked == true);
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset only changes the controls (tray icon on, bubble shown, priority 2, history
            // 10); nothing is stored until SetValues.
            checkTrayIcon.IsChecked = true;
            checkDisableBubble.IsChecked = false;

            textPriority.Text = "2";
            textHistory.Text = "10";

            RefreshCheckboxes();
        }

        private void checkTrayIcon_Click(object sender, RoutedEventArgs e)
        {
            RefreshCheckboxes();
        }
    }
}
