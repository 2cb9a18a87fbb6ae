using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Bamboo
{
    public class EnumItem<T>
    {
        public T Value { get; set; }
        public string Display { get; set; }

        /// <summary>
        /// Any value not listed, including one cast from an undefined number, is shown as "Do
        /// nothing".
        /// </summary>
        public static EnumItem<BambooData.PowerOffOption> CreateEnumItem(BambooData.PowerOffOption o)
        {
            string display;
            switch (o)
            {
                case BambooData.PowerOffOption.POWEROFF_SHUTDOWN: display = "Shutdown computer"; break;
                case BambooData.PowerOffOption.POWEROFF_SUSPEND: display = "Suspend computer"; break;
                case BambooData.PowerOffOption.POWEROFF_HIBERNATE: display = "Hibernate computer"; break;
                default: display = "Do nothing"; break;
            }
            return new EnumItem<BambooData.PowerOffOption> { Value = o, Display = display };
        }

        public static EnumItem<BambooData.SyncAction> CreateEnumItem(BambooData.SyncAction a)
        {
            string display;
            switch (a)
            {
                case BambooData.SyncAction.SA_UPDATE1: display = "Copy L2 changes to L1 only, hold over L1 changed"; break;
                case BambooData.SyncAction.SA_UPDATE2: display = "Copy L1 changes to L2 only, hold over L2 changes"; break;
                case BambooData.SyncAction.SA_OVERWRITE1: display = "Overwrite any differences in L1 with L2 's copies"; break;
                case BambooData.SyncAction.SA_OVERWRITE2: display = "Overwrite any differences in L2 with L1 's copies"; break;
                // Any unlisted action, the two-way sync included, falls back to this label.
                default: display = "Sync all changes, both ways"; break;

            }
            return new EnumItem<BambooData.SyncAction> { Value = a, Display = display };
        }


        public static EnumItem<BambooData.ConflictResolution> CreateEnumItem(BambooData.ConflictResolution c)
        {
            string display;
            switch (c)
            {
                case BambooData.ConflictResolution.CR_UseModTime: display = "Resolve by modified date"; break;
                case BambooData.ConflictResolution.CR_Loc1: display = "Use Location 1's version"; break;
                case BambooData.ConflictResolution.CR_Loc2: display = "Use Location 2's version"; break;
                case BambooData.ConflictResolution.CR_DoNothing: display = "Skip all conflicts"; break;
                // Unlisted values fall back to asking at run time.
                default: display = "Ask me when run"; break;
            }

            return new EnumItem<BambooData.ConflictResolution> { Value = c, Display = display };
        }


        /// <summary>
        /// onL1 and onL2 say which locations hold the item, and the same value is labelled by that
        /// state. With the item only in L1, making L1 match L2 means deleting it, so
        /// LOC2_TO_LOC1_ONLY reads "Delete from L1". When neither flag is set, no label is chosen.
        /// </summary>
        public static EnumItem<BambooData.SyncOneWay> CreateEnumItem(BambooData.SyncOneWay v, bool onL1, bool onL2)
        {
            string display = "";
            if (onL1 && onL2)
                switch (v)
                {
                    case BambooData.SyncOneWay.SOW_LOC1_TO_LOC2_ONLY: display = "Use L1's copy"; break;
                    case BambooData.SyncOneWay.SOW_LOC2_TO_LOC1_ONLY: display = "Use L2's copy"; break;
                    case BambooData.SyncOneWay.SOW_MOVE_LOC1_TO_LOC2: display = "Move L1 to L2"; break;
                    case BambooData.SyncOneWay.SOW_MOVE_LOC2_TO_LOC1: display = "Move L2 to L1"; break;
                    default: display = "Do nothing"; break;
                }

            else if (onL1)
                switch (v)
                {
                    case BambooData.SyncOneWay.SOW_LOC1_TO_LOC2_ONLY: display = "Copy to L2"; break;
                    case BambooData.SyncOneWay.SOW_LOC2_TO_LOC1_ONLY: display = "Delete from L1"; break;
                    case BambooData.SyncOneWay.SOW_MOVE_LOC1_TO_LOC2: display = "Move to L2"; break;
                    // A move from L2 is not offered here and falls to "Do nothing".
                    default: display = "Do nothing"; break;
                }

            else if (onL2)
                switch (v)
                {
                    case BambooData.SyncOneWay.SOW_LOC2_TO_LOC1_ONLY: display = "Copy to L1"; break;
                    case BambooData.SyncOneWay.SOW_LOC1_TO_LOC2_ONLY: display = "Delete from L2";
                        break;
                    case BambooData.SyncOneWay.SOW_MOVE_LOC2_TO_LOC1: display = "Move to L1"; break;
                    // A move from L1 is not offered here and falls to "Do nothing".
                    default: display = "Do nothing"; break;
                }

            return new EnumItem<BambooData.SyncOneWay> { Value = v, Display = display };
        }

    }


    public partial class ListBoxIdName : UserControl
    {
        public event OnTEvent2<string,string> OnGetName;


        public ListBoxIdName()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The getter returns the stored list itself, so Add, Delete and the moves edit the
        /// caller's list. Ids must be set before any of them, and setting it rebuilds every row,
        /// raising OnGetName once per id.
        /// </summary>
        public List<string> Ids
        {
            get
            {
                return _ids;
            }
            set 
            {
                _ids = value;
                UIIdNames.Clear();
                for (int i = 0; i < _ids.Count; i++)
                    AddUIIdName(_ids[i]);
            }
        }
        private List<string> _ids;


        /// <summary>
        /// A handler for OnGetName fills Param2 with the display name and may change Param1.
        /// Without a handler, the row keeps an empty name.
        /// </summary>
        private void AddUIIdName(string id)
        {
            TEventArgs2<string, string> args = new TEventArgs2<string, string>(id, "");
            if (OnGetName != null) OnGetName(this, args);

            UIIdNames.Add(new IdName { Id = args.Param1, Name = args.Param2 });
        }


        public UICollection<IdName, UIIdName> UIIdNames
        {
            get { return _UIIdNames; }
        }
        private UICollection<IdName, UIIdName> _UIIdNames = new UICollection<IdName, UIIdName>();


        /// <summary>
        /// Ids and UIIdNames must stay index-aligned, so every change is made to both in the same
        /// order.
        /// </summary>
        public void Add(string id)
        {
            Ids.Add(id);
            AddUIIdName(id);
        }

        public void Delete()
        {
            if (UIIdNames.SelectedIndex > -1)
            {
                // Ids is changed first. Only after that is SelectedIndex read again, because the
                // Ids removal leaves the UI collection and its selection untouched.
                Ids.RemoveAt(UIIdNames.SelectedIndex);
                UIIdNames.RemoveAt(UIIdNames.SelectedIndex);
            }
        }

        public void MoveUp()
        {
            // Index 0 cannot move up, and the test also rules out no selection (-1).
            if (UIIdNames.SelectedIndex > 0)
            {
                int i = UIIdNames.SelectedIndex;
                int j = i - 1;
                Swap(j, i);
                // Selection follows the moved entry, so repeated clicks keep moving it.
                UIIdNames.SelectedIndex = j;
            }
        }

        public void MoveDown()
        {
            // The last entry cannot move down.
            if (UIIdNames.SelectedIndex > -1 && UIIdNames.SelectedIndex < UIIdNames.Count - 1)
            {
                int i = UIIdNames.SelectedIndex;
                int j = i + 1;
                Swap(i, j);
                UIIdNames.SelectedIndex = j;
            }
        }

        private void Swap(int i, int j)
        {
            // Bounds are checked against UIIdNames only, which relies on Ids having the same
            // length.
            if (i >= 0 && i < UIIdNames.Count && j >= 0 && j < UIIdNames.Count)
            {
                string id = Ids[i];
                Ids[i] = Ids[j];
                Ids[j] = id;

                UIIdName name = UIIdNames[i];
                UIIdNames[i] = UIIdNames[j];
                UIIdNames[j] = name;

            }
        }

        public class IdName
        {
            public string Id { get; set; }
            public string Name { get; set; }

        }
        public class UIIdName : UIItem<IdName> { }

    }



}
