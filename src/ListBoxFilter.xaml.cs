/*
 * Keeps a FilterCollection and a UICollection of UIFilter wrappers in step for display. Setting
 * Filters rebuilds the wrapper list from scratch. Add and Edit go through App.Core.OpenFilter and
 * change the lists only when it returns true. Delete removes the selected wrapper and then the
 * first matching entry in Filters.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BambooData;

namespace Bamboo
{
	/// <summary>
	/// Interaction logic for ListBoxFilter.xaml
	/// </summary>
	public partial class ListBoxFilter : UserControl
	{
		private FilterCollection _filters = null;
		public FilterCollection Filters
		{
			get
			{
				return _filters;
			}
			set
			{
				// The wrappers are rebuilt in the collection's own index order, so the two lists
				// line up one to one.
				_filters = value;

				this.UIFilters.Clear();

				for (int i = 0; i < _filters.Count; i++)
					this.UIFilters.Add(_filters[i]);
			}
		}
		private UICollection<BambooData.Filter, UIFilter> _uifilters = new UICollection<Filter, UIFilter>();
		public UICollection<BambooData.Filter, UIFilter> UIFilters 
		{
			get { return _uifilters; }
		}

		public ListBoxFilter()
		{
			InitializeComponent();
		}

		public void Add()
		{
			BambooData.Filter filter = this.Filters.CreateNewFilter();

			// A filter made by CreateNewFilter is added to neither list unless the dialog returns
			// true.
			if (App.Core.OpenFilter(Window.GetWindow(this), filter))
			{
				Filters.Add(filter);
				this.UIFilters.Add(filter);
			}
		}

		public void Edit()
		{
			if (UIFilters.SelectedItem != null)
			{
				BambooData.Filter filter = UIFilters.SelectedItem.Item;

				if (App.Core.OpenFilter(Window.GetWindow(this), filter))
				{
					UIFilters.SelectedItem.Refresh();
				}
			}
		}

		public void Delete()
		{
			if (UIFilters.SelectedItem != null)
			{
				BambooData.Filter filter = UIFilters.SelectedItem.Item;

				UIFilters.Remove(UIFilters.SelectedItem);

				// The search compares with == and stops after the first match.
				for (int i = 0; i < Filters.Count; i++)
				{
					if (Filters[i] == filter)
					{
						Filters.Remove(i);
						return;
					}
				}
			}
		}
	}
}
