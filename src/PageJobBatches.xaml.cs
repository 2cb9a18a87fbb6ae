/*
 * Edits which batches include a given job. Load copies the job's BatchIds into the list box, and
 * the add and remove buttons edit that list. SetValues writes the differences back by adding or
 * removing the job's id in each affected batch's JobIds and saving that batch. Load must run
 * before SetValues, because Load sets the Job field.
 */
namespace Bamboo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class PageJobBatches : PageBase
    {
        BambooData.Job Job;

        public PageJobBatches()
        {
            InitializeComponent();
        }

        public override string Title
        {
            get
            {
                return "Batches";
            }
        }

        public override void Load(object o)
        {
            base.Load(o);

            Job = (BambooData.Job)o;

            List<string> list = new List<string>();

            BambooData.StrCollection sc = Job.BatchIds;
            for (int i = 0; i < sc.Count; i++)
            {
                list.Add(sc[i]);
            }

            listBox.Ids = list;
        }

        public override bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Compares the original ids with the edited list. Example: original {A, B}, edited {B, C}:
        /// A goes to removeList, C goes to addList, and B is left alone, so only batches A and C
        /// are saved. Job.BatchIds itself is not changed here.
        /// </summary>
        public override void SetValues()
        {
            List<string> batchIds = new List<string>();
            BambooData.StrCollection bc = Job.BatchIds;
            for (int i = 0; i < bc.Count; i++)
            {
                batchIds.Add(bc[i]);
            }

            List<string> newBatchIds = listBox.Ids;
            List<string> addList = new List<string>();
            List<string> removeList = new List<string>();

            foreach (string s in batchIds)
            {
                if (!newBatchIds.Contains(s))
                {
                    removeList.Add(s);
                }
            }

            foreach (string s in newBatchIds)
            {
                if (!batchIds.Contains(s))
                {
                    addList.Add(s);
                }
            }

            foreach (string s in addList)
            {
                BambooData.Batch b = App.Core.BambooDataFactory.AllBatches.get_ItemById(s);
                b.JobIds.Add(Job.Id);
                App.Core.BambooDataFactory.SaveBatch(b);
            }

            foreach (string s in removeList)
            {
                BambooData.Batch b = App.Core.BambooDataFactory.AllBatches.get_ItemById(s);
                b.JobIds.Remove(Job.Id);
                App.Core.BambooDataFactory.SaveBatch(b);
            }
        }

        /// <summary>
        /// With no batches at all, a message is shown and the selector is not opened; a null or
        /// empty id from the selector adds nothing.
        /// </summary>
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (App.Core.BambooDataFactory.AllBatches.Count > 0)
            {
                string id = App.Core.OpenBatchSelector(this.ParentWindow);
                if ((id != null) && (id != ""))
                {
                    listBox.Add(id);
                }
            }
            else
            {
                App.Core.BambooMsgBox(ParentWindow, "No Folder Pair available", "Please create a Folder Pair First.", 0);
            }
        }

        private void buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            listBox.Delete();
        }

        /// <summary>
        /// Supplies the display name for an id through Param2; an empty id, or one with no matching
        /// batch, leaves Param2 as it was.
        /// </summary>
        private void listBox_OnGetName(object sender, TEventArgs2<string, string> e)
        {
            if ((e.Param1 != null) && (e.Param1 != ""))
            {
                BambooData.Batch b = App.Core.BambooDataFactory.AllBatches.get_ItemById(e.Param1);
                if (b != null)
                {
                    e.Param2 = b.Name;
                }
            }
        }
    }
}
