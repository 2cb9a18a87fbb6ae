/*
 * Checks small UI rules: single selection in UICollection, the display texts of UIFilter, EnumItem
 * labels for one-way sync values chosen by two flags, and how BambooCore.GetTruthValue reads
 * strings.
 */
using System.IO;
using Bamboo;
using BambooData;
using Xunit;

namespace Bamboo.Tests
{
    public class UIRulesTests
    {
        [Fact]
        public void CollectionKeepsOneItemSelected()
        {
            UICollection<Filter, UIFilter> items = new UICollection<Filter, UIFilter>();
            // Passing true selects the new item. Adding null returns null and adds nothing, so the
            // count stays 2.
            UIFilter first = items.Add(new Filter(), true);
            UIFilter second = items.Add(new Filter());
            Assert.Null(items.Add(null));
            Assert.Equal(2, items.Count);

            // Selecting one item clears the other and moves SelectedItem and SelectedIndex to it.
            second.IsSelected = true;

            Assert.False(first.IsSelected);
            Assert.Same(second, items.SelectedItem);
            Assert.Equal(1, items.SelectedIndex);

            // Index -1 leaves nothing selected.
            items.SelectedIndex = -1;
            Assert.Null(items.SelectedItem);

            second.IsSelected = true;
            // Adding with true takes the selection away from the item that held it.
            UIFilter third = items.Add(new Filter(), true);
            Assert.False(second.IsSelected);
            Assert.Same(third, items.SelectedItem);
        }

        [Fact]
        public void FilterTexts()
        {
            // Normal is set but not listed, so only "Read only; Hidden" appears. A filter that is
            // not by date gives empty date texts.
            UIFilter byAttributes = new UIFilter { Item = new Filter { FilterType = FilterType.INCLUSION, FilterByType = FilterByType.BY_ATTRIBUTES, Attributes = (uint)(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Normal) } };
            Assert.Equal("Includes", byAttributes.FilterTypeText);
            Assert.Equal("File attributes", byAttributes.FilterByText);
            Assert.Equal("Read only; Hidden", byAttributes.FilterAttrsText);
            Assert.Equal("", byAttributes.ModDateBefore);

            // With only the after date in use, the before text reads "Not specified." and the
            // after text shows the default ModifiedAfter date. Enable false shows "No".
            UIFilter byDate = new UIFilter { Item = new Filter { FilterByType = FilterByType.BY_MODIFIED_DATE, UseModifiedAfter = true, Enable = false } };
            Assert.Equal("Not specified.", byDate.ModDateBefore);
            Assert.Equal(byDate.Item.ModifiedAfter.ToShortDateString(), byDate.ModDateAfter);
            Assert.Equal("No", byDate.IsEnabledText);
        }

        [Fact]
        public void OneWayLabelsDependOnWhereTheItemIs()
        {
            // The same value gets a different label for each pair of flags. Both flags false gives
            // an empty label, and Value keeps the enum whatever the label.
            Assert.Equal("Delete from L1", EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, true, false).Display);
            Assert.Equal("Copy to L1", EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, false, true).Display);
            Assert.Equal("Use L2's copy", EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, true, true).Display);
            Assert.Equal("Do nothing", EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_MOVE_LOC2_TO_LOC1, true, false).Display);
            Assert.Equal("", EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, false, false).Display);
            Assert.Equal(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, EnumItem<SyncOneWay>.CreateEnumItem(SyncOneWay.SOW_LOC2_TO_LOC1_ONLY, true, false).Value);
        }

        [Fact]
        public void TruthValues()
        {
            // Surrounding spaces are trimmed and case is ignored, and "t" counts as true while "1"
            // does not.
            Assert.True(BambooCore.GetTruthValue(" Yes "));
            Assert.True(BambooCore.GetTruthValue("TRUE"));
            Assert.True(BambooCore.GetTruthValue("t"));
            Assert.False(BambooCore.GetTruthValue("1"));
            Assert.False(BambooCore.GetTruthValue("FALSE"));
        }
    }
}
