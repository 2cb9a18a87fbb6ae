/*
 * Generic wrapper that adds selection and expansion state to a data item and notifies bound views
 * whenever any of the three values is set, even to the same value.
 */
using System;
using System.ComponentModel;

namespace Bamboo
{
    public class UIItem<T> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isSelected;
        /// <summary>
        /// Items start expanded.
        /// </summary>
        private bool _isExpanded = true;
        private T _item;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsSelected")); }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsExpanded")); }
        }

        public T Item { get { return _item; } set { _item = value; Refresh(); } }

        /// <summary>
        /// Subclasses can override this to raise notifications for values derived from Item; the
        /// Item setter calls it on every assignment.
        /// </summary>
        public virtual void Refresh()
        {
            RaisePropertyChanged("Item");
        }

        protected void RaisePropertyChanged(String prop)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
