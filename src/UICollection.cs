/*
 * Keeps an observable list of UIItem wrappers, each around one T value, and tracks which one is
 * selected. Add wraps a T in a new U and listens to the wrapper's changes. When a listened wrapper
 * becomes selected, every other item is deselected and the collection announces IsSelected and
 * SelectedItem. A change to a wrapper's Item raises a full reset. The PropertyChanged and
 * CollectionChanged events declared here hide the base events and relay them with this collection
 * as sender. RemoveItem and ClearItems stop listening to the wrappers they drop.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace Bamboo
{
	public class UICollection<T, U> : ObservableCollection<U>, INotifyPropertyChanged
		where U : UIItem<T>, new()
    {
        new public event PropertyChangedEventHandler PropertyChanged;
        new public event NotifyCollectionChangedEventHandler CollectionChanged;

        public UICollection()
        {
            // Relaying the base events means subscribers to the hiding events also see ordinary
            // add and remove changes.
            base.PropertyChanged += new PropertyChangedEventHandler(base_PropertyChanged);
            base.CollectionChanged += new NotifyCollectionChangedEventHandler(base_CollectionChanged);
        }

        void base_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        void base_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        public void NotifyChange(U item)
        {
            // The item argument is not used; "Item[]" plus a Reset tells listeners to re-read the
            // whole list.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Item[]"));

            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool IsSelected
        {
            get
            {
                return SelectedItem != null;
            }
        }

        public U SelectedItem
        {
            get
            {
                // This is a linear scan that returns the first selected item, or null if none is
                // selected; the setter deselects all items when given null or an item that is not
                // in the list.
                foreach (U item in this)
                {
                    if (item.IsSelected)
                        return item;
                }

                return null;
            }
            set
            {
                foreach (U item in this)
                {
                    item.IsSelected = (item == value);
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                // The getter returns -1 if nothing is selected; the setter clears every item when
                // given -1 or an out-of-range index.
                for (int i = 0; i < Count; i++)
                {
                    U item = base[i];
                    if (item.IsSelected)
                        return i;
                }

                return -1;
            }
            set
            {
                for (int i = 0; i < Count; i++)
                {
                    U item = base[i];
                    item.IsSelected = (i == value);
                }
            }
        }


        public U Add(T item)
        {
            return Add(item, false);
        }

        public U Add(T item, bool select)
        {
            // A null value adds nothing and returns null; Add(T) calls this with select false.
            if (item == null)
                return null;

            U u = new U();
            u.Item = item;

            u.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            Add(u);

            // This is set once the handler is attached, so it clears other items' selection.
            if (select)
                u.IsSelected = true;

            return u;
        }

        // Removed items are no longer heard, so a stale wrapper cannot clear the selection.
        protected override void RemoveItem(int index)
        {
            // Delegates compare equal by target and method, so a new delegate still removes the
            // earlier subscription.
            base[index].PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Every wrapper is unsubscribed before the base clears the list.
            foreach (U item in this)
                item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
            base.ClearItems();
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                U u = (U)sender;
                if (u.IsSelected)
                {
                    // Setting another item to false may re-enter this handler, but with IsSelected
                    // false that call only relays notifications.
                    foreach (U item in this)
                    {
                        if (item != sender)
                            item.IsSelected = false;
                    }
                }

                // These are raised on deselection too, so listeners learn when nothing is
                // selected.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SelectedItem"));
            }
            else if (e.PropertyName == "Item")
            {
                // Replacing a wrapper's value is reported as a full reset.
                NotifyChange((U)sender);
            }
        }
    }

}
