/*
 * Keeps a list of ids and a parallel collection of id/name rows in step, so that row i belongs to
 * Ids[i] after each edit made here. Setting Ids rebuilds every row, and each row's name comes from
 * OnGetName handlers, so those handlers must be attached before Ids is set or the names stay
 * empty. Add, Delete, MoveUp and MoveDown change both lists at the same index and need Ids set
 * first. Ids holds the caller's own list, so these edits show in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Bamboo
{
    public partial class ListBoxIdName : UserControl
    {
        /// <summary>
        /// Handlers get the id in Param1 and an empty Param2 to fill with the name; the row takes
        /// both values as the handlers leave them.
        /// </summary>
        public event OnTEvent2<string,string> OnGetName;


        public ListBoxIdName()
        {
            InitializeComponent();
        }


        public List<string> Ids
        {
            get
            {
                return _ids;
            }
            set 
            {
                _ids = value;
                // Old rows are dropped before the new list is walked, so rows from two lists never
                // mix.
                UIIdNames.Clear();
                for (int i = 0; i < _ids.Count; i++)
                    AddUIIdName(_ids[i]);
            }
        }
        private List<string> _ids;


        private void AddUIIdName(string id)
        {
            TEventArgs2<string, string> args = new TEventArgs2<string, string>(id, "");
            if (OnGetName != null) OnGetName(this, args);

            // With no handler attached, the row's name stays the empty string set above.
            UIIdNames.Add(new IdName { Id = args.Param1, Name = args.Param2 });
        }


        public UICollection<IdName, UIIdName> UIIdNames
        {
            get { return _UIIdNames; }
        }
        private UICollection<IdName, UIIdName> _UIIdNames = new UICollection<IdName, UIIdName>();


        public void Add(string id)
        {
            Ids.Add(id);
            AddUIIdName(id);
        }

        public void Delete()
        {
            // Both removals use the same index, because removing from Ids does not move the row
            // selection.
            if (UIIdNames.SelectedIndex > -1)
            {
                Ids.RemoveAt(UIIdNames.SelectedIndex);
                UIIdNames.RemoveAt(UIIdNames.SelectedIndex);
            }
        }

        public void MoveUp()
        {
            // Row 0 cannot move up. With row 2 selected, rows 1 and 2 swap and the selection
            // follows to row 1.
            if (UIIdNames.SelectedIndex > 0)
            {
                int i = UIIdNames.SelectedIndex;
                int j = i - 1;
                Swap(j, i);
                UIIdNames.SelectedIndex = j;
            }
        }

        public void MoveDown()
        {
            // No selection (-1) or the last row selected leaves the order as it is.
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
            // Bounds are checked against the rows only, so Ids is taken to have the same count.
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
