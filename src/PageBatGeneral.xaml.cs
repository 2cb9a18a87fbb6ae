/*
 * Edits one Batch: its name and its ordered list of job ids. Load copies the batch into the text
 * box and list box. Validate rejects a blank name or a name that another batch already uses.
 * SetValues writes the edited name and ids back. The buttons add a job chosen in the job selector,
 * reorder the list or delete from it, and the list box turns each id into a job name through
 * listBox_OnGetName. Load must run before Validate or SetValues, because both read Bat.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using BambooData;

namespace Bamboo
{
    /// <summary>
    /// Interaction logic for PageBatGeneral.xaml
    /// </summary>
    public partial class PageBatGeneral : PageBase
    {
        Batch Bat;

        public PageBatGeneral()
        {
            InitializeComponent();
        }

        public override string Title { get { return "General"; } }

        public override void Load(object o)
        {
            // The cast throws if o is not a Batch; the kept reference is the object SetValues
            // later changes.
            Bat = (Batch)o;

            textName.Text = Bat.Name;
            // The list box gets a new list rather than Bat.JobIds itself, so the batch changes
            // only in SetValues.
            List<string> items = new List<string>();
            for (int i = 0; i < Bat.JobIds.Count; i++)
            {
                items.Add(Bat.JobIds[i]);
            }
            listBox.Ids = items;
        }

        public override bool Validate()
        {
            if (textName.Text.Trim() == "")
            {
                App.Core.BambooMsgBox(ParentWindow, "Fail to save Batch", "Batch Name cannot be empty.", GUIControl.MsgBoxIcon.Error);
                return false;
            }
            for (int i = 0; i < App.Core.BambooDataFactory.AllBatches.Count; i++ )
            {
                Batch b = App.Core.BambooDataFactory.AllBatches[i];
                // The comparison is exact and untrimmed, so "Daily" and "daily" count as different
                // names; skipping the batch's own Id lets it be saved again under its current
                // name.
                if (b.Name == textName.Text && b.Id != Bat.Id)
                {
                    App.Core.BambooMsgBox(ParentWindow, "Fail to save Batch", "Batch Name already in use.", GUIControl.MsgBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        public override void SetValues()
        {
            Bat.Name = textName.Text;
            // Clearing and refilling makes the stored ids and their order match the list box
            // exactly.
            Bat.JobIds.Clear();
            for (int i = 0; i < listBox.Ids.Count; i++)
            {
                Bat.JobIds.Add(listBox.Ids[i]);
            }
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The selector opens only when at least one job exists, and a null or empty id from it
            // adds nothing.
            if (App.Core.BambooDataFactory.AllJobs.Count > 0)
            {
                string JobId = App.Core.OpenJobSelector(ParentWindow);

                if (JobId != null && JobId != "")
                    listBox.Add(JobId);
            }
            else
            {
                App.Core.BambooMsgBox(ParentWindow, "No Folder Pair available", "Please create a Folder Pair First.", GUIControl.MsgBoxIcon.Warning);
            }
        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            listBox.MoveUp();
        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            listBox.MoveDown();
        }

        private void buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            listBox.Delete();
        }

        private void listBox_OnGetName(object sender, TEventArgs2<string, string> e)
        {
            // Param1 carries the id and Param2 receives the job name; an empty or unknown id
            // leaves Param2 as it was.
            if (e.Param1 != null && e.Param1 != "")
            {
                Job j = App.Core.BambooDataFactory.AllJobs.get_ItemById(e.Param1);

                if (j != null)
                    e.Param2 = j.Name;
            }
        }
    }
}
