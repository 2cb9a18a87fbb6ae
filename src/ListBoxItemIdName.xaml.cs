/*
 * List row control exposing its DataContext as a ListBoxIdName.UIIdName, or null when no
 * DataContext is set.
 */
using System.Windows;

namespace Bamboo
{
	public partial class ListBoxItemIdName : System.Windows.Controls.UserControl
	{
		public ListBoxIdName.UIIdName idName
		{
			get
			{
				if (this.DataContext != null)
					return (ListBoxIdName.UIIdName)this.DataContext;
				else
					return null;
			}
		}

		public ListBoxItemIdName()
		{
			InitializeComponent();
		}
    }
}
