/*
 * A General page that edits a Job's name, its two location paths with their logins and passwords,
 * and two sync options. Load fills the controls and clears the password-change flags. Validate
 * checks the name and warns about empty paths. SetValues writes the controls back into the same
 * Job, first offering a Volume ID path for removable drives. RefreshAuthBoxes enables the login
 * and password boxes only for network-format paths, and it runs again after browsing or after
 * leaving a path box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BambooData;
using System.Windows.Input;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for PageJobGeneral.xaml
    /// </summary>
    public partial class PageJobGeneral : PageBase
    {
        private Job Job;
        /// <summary>
        /// Set by PasswordChanged; SetValues copies a password into the Job only when its flag is
        /// true, so the fixed mask is not saved unless the user edits the box.
        /// </summary>
        private bool pwdLoc1Changed;
        private bool pwdLoc2Changed;

        public PageJobGeneral()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The label texts also appear in the messages from Validate and SetValues; for example,
        /// Backup mode gives "Source Path is empty.", while every other mode uses the generic
        /// labels.
        /// </summary>
        public void RefreshLocLabels(Mode mode)
        {
            if (mode == Mode.Backup)
            {
                labelLoc1.Text = "Source";
                labelLoc2.Text = "Destination";
            }
            else
            {
                labelLoc1.Text = "Location 1";
                labelLoc2.Text = "Location 2";
            }
        }

        private void RefreshAuthBoxes()
        {
            // Each path is judged on its own, so a local path disables only its own login and
            // password boxes and leaves the other location's boxes as they are.
            bool n1 = App.Core.IsNetworkPathFormat(textLoc1.Text);
            textLoc1Login.IsEnabled = n1;
            pwdLoc1.IsEnabled = n1;

            bool n2 = App.Core.IsNetworkPathFormat(textLoc2.Text);
            textLoc2Login.IsEnabled = n2;
            pwdLoc2.IsEnabled = n2;
        }

        #region implement abstract interface

        public override string Title
        {
            get { return "General"; }
        }

        public override void Load(object o)
        {
            base.Load(o);

            Job = (Job)o;

            textName.Text = Job.Name;

            textLoc1.Text = Job.Location1.Path;
            textLoc1Login.Text = Job.Location1.AuthUsername;
            // The box shows a fixed mask rather than the stored password.
            pwdLoc1.Password = "********";

            textLoc2.Text = Job.Location2.Path;
            textLoc2Login.Text = Job.Location2.AuthUsername;
            // Assigning Password raises PasswordChanged, so these two assignments set both flags,
            // and they are cleared again below.
            pwdLoc2.Password = "********";

            //options tab
            checkSubfolder.IsChecked = Job.Options.SyncWithSubfolders;
            checkUnplug.IsChecked = Job.Options.UnplugIfRemovable;

            //empty off the flags for the password boxes
            pwdLoc1Changed = false;
            pwdLoc2Changed = false;

            // Called last so the labels and box states match the loaded paths and mode.
            RefreshLocLabels(Job.Options.Mode);
            RefreshAuthBoxes();
        }

        public override bool Validate()
        {
            //validate name
            if (textName.Text.Trim() == "")
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Folder Pair",
                    "Folder Pair Name cannot be empty.");
                return false;
            }

            //check if name has been used - if yes, check if it is used by other job
            JobCollection allJobs = App.Core.BambooDataFactory.AllJobs;
            // The loop skips the job being edited by its Id and compares the untrimmed text
            // exactly, so "Docs" and "docs" count as different names.
            for (int i = 0; i < allJobs.Count; i++)
            {
                Job j = allJobs[i];

                if (j.Name == textName.Text && j.Id != Job.Id)
                {//found other job using the same name
                    App.Core.BambooMsgBox(ParentWindow, "Fail to save Folder Pair",
                        "Folder Pair Name already in use.");
                    return false;
                }
            }

            //validate location 1 & 2

            if (textLoc1.Text.Trim() == "")
            {
                // An empty path only shows a warning; it does not stop the save.
                App.Core.BambooMsgBox(ParentWindow, "Warngin",
                    labelLoc1.Text + " Path is empty.");
            }

            if (textLoc2.Text.Trim() == "")
            {
                App.Core.BambooMsgBox(ParentWindow, "Warngin",
                       labelLoc2.Text + " Path is empty.");
            }


            // Reaching here means the name is non-blank and not used by any other job.
            return true;
        }

        public override void SetValues()
        {
            //if location 1 and/or 2 are removable, ask user if want to use volume id

            //check location 1
            if (App.Core.BambooDataFactory.IsPathRemovable(textLoc1.Text))
            {
                // On Yes, the box text itself is replaced by ConvertPath's result, which the
                // Job.Location1.Path assignment below then stores.
                if (App.Core.BambooMsgBox(ParentWindow,
                    labelLoc1.Text + " is in a removable drive.",
                    "Windows may assign a different Drive Letter to it next time.\r\nUse Volume ID instead of Drive Letter?",
                     enumMsgBoxControl.MSGBOXCTRL_YES |
                     enumMsgBoxControl.MSGBOXCTRL_NO
                    ) == enumMsgBoxResult.MSGBOX_YES)
                    textLoc1.Text = App.Core.BambooDataFactory.ConvertPath(textLoc1.Text);
            }

            //check location 2
            if (App.Core.BambooDataFactory.IsPathRemovable(textLoc2.Text))
            {
                if (App.Core.BambooMsgBox(ParentWindow,
                    labelLoc2.Text + " is in a removable drive.",
                    "Windows may assign a different Drive Letter to it next time.\r\nUse Volume ID instead of Drive Letter?",
                     enumMsgBoxControl.MSGBOXCTRL_YES |
                     enumMsgBoxControl.MSGBOXCTRL_NO
                     ) == enumMsgBoxResult.MSGBOX_YES)
                    textLoc2.Text = App.Core.BambooDataFactory.ConvertPath(textLoc2.Text);
            }

            Job.Name = textName.Text;

            Job.Location1.Path = textLoc1.Text;
            Job.Location1.AuthUsername = textLoc1Login.Text;
            if (pwdLoc1Changed)
                Job.Location1.AuthPassword = pwdLoc1.Password;

            Job.Location2.Path = textLoc2.Text;
            Job.Location2.AuthUsername = textLoc2Login.Text;
            if (pwdLoc2Changed)
                Job.Location2.AuthPassword = pwdLoc2.Password;

            //options tab
            Job.Options.SyncWithSubfolders = checkSubfolder.IsChecked ?? false;
            Job.Options.UnplugIfRemovable = checkUnplug.IsChecked ?? false;
        }

        #endregion

        private void buttonLoc1_Click(object sender, RoutedEventArgs e)
        {
            string result = App.Core.BrowseForPath(ParentWindow, textLoc1.Text);
            // A null or empty result leaves the path box unchanged, for example when the browse
            // returns nothing.
            if (result != null && result != "")
            {
                textLoc1.Text = result;
                RefreshAuthBoxes();
            }
        }

        private void buttonLoc2_Click(object sender, RoutedEventArgs e)
        {
            string result = App.Core.BrowseForPath(ParentWindow, textLoc2.Text);
            if (result != null && result != "")
            {
                textLoc2.Text = result;
                RefreshAuthBoxes();
            }
        }

        private void pwdLoc1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            pwdLoc1Changed = true;
        }

        private void pwdLoc2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            pwdLoc2Changed = true;
        }

        private void pwdLoc1_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on both gaining and losing keyboard focus and selects the whole password, so
            // typing replaces it.
            pwdLoc1.SelectAll();
        }

        private void pwdLoc2_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            pwdLoc2.SelectAll();
        }

        private void textLoc1_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checking on focus loss picks up paths typed by hand, which the browse buttons do not
            // cover.
            RefreshAuthBoxes();
        }

        private void textLoc2_LostFocus(object sender, RoutedEventArgs e)
        {
            RefreshAuthBoxes();
        }
    }
} //end of namespace
