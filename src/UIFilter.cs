/*
 * Wraps a Filter as a UIItem and turns its fields into display strings. Every property reads Item
 * each time it is read, so the text reflects the Filter as it stands when the view reads it again.
 * Enum values with no case give an empty string.
 */
using BambooData;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Bamboo
{
	public class UIFilter : UIItem<Filter>
	{
		public UIFilter() : base() { }

		public string FilterTypeText
		{
			get
			{
				switch (Item.FilterType)
				{
					case FilterType.EXCLUSION: return "Excludes";
					case FilterType.INCLUSION: return "Includes";
				}

				return "";
			}
		}

		public string FilterByText
		{
			get
			{
				switch (Item.FilterByType)
				{
					case FilterByType.BY_NAME: return "File names";
					case FilterByType.BY_MODIFIED_DATE: return "Modified dates";
					case FilterByType.BY_SIZE: return "File sizes";
					case FilterByType.BY_ATTRIBUTES: return "File attributes";
				}

				return "";
			}
		}

		/// <summary>
		/// This is empty unless the filter is BY_MODIFIED_DATE. In that case it shows the culture's
		/// short date, or "Not specified." when UseModifiedBefore is off.
		/// </summary>
		public string ModDateBefore
		{
			get
			{
				if (Item.FilterByType == FilterByType.BY_MODIFIED_DATE)
				{
					if (Item.UseModifiedBefore)
						return Item.ModifiedBefore.ToShortDateString();
					else
						return "Not specified.";
				}

				return "";
			}
		}

		public string ModDateAfter
		{
			get
			{
				if (Item.FilterByType == FilterByType.BY_MODIFIED_DATE)
				{
					if (Item.UseModifiedAfter)
						return Item.ModifiedAfter.ToShortDateString();
					else
						return "Not specified.";
				}

				return "";
			}
		}

		/// <summary>
		/// Each listed flag present in Attributes adds one label, always in this fixed order. For
		/// example, ReadOnly and Hidden together give "Read only; Hidden", and no listed flags give
		/// "". Unlike the date texts, this is built whatever the FilterByType is.
		/// </summary>
		public string FilterAttrsText
		{
			get
			{
				List<string> a = new List<string>();

				if ((Item.Attributes & (uint)System.IO.FileAttributes.ReadOnly) == (uint)System.IO.FileAttributes.ReadOnly)
					a.Add("Read only");
				if ((Item.Attributes & (uint)System.IO.FileAttributes.Hidden) == (uint)System.IO.FileAttributes.Hidden)
					a.Add("Hidden");
				if ((Item.Attributes & (uint)System.IO.FileAttributes.System) == (uint)System.IO.FileAttributes.System)
					a.Add("System");
				if ((Item.Attributes & (uint)System.IO.FileAttributes.Archive) == (uint)System.IO.FileAttributes.Archive)
					a.Add("Archive");
				if ((Item.Attributes & (uint)System.IO.FileAttributes.Compressed) == (uint)System.IO.FileAttributes.Compressed)
					a.Add("Compressed");
				if ((Item.Attributes & (uint)System.IO.FileAttributes.Encrypted) == (uint)System.IO.FileAttributes.Encrypted)
					a.Add("Encrypted");

				return string.Join("; ", a.ToArray());
			}
		}

		public string IsEnabledText
		{
			get
			{
				if (Item.Enable)
					return "Yes";
				else
					return "No";
			}
		}
	}
}
