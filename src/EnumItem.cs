/*
 * Pairs an enum value with an English display label. Four static CreateEnumItem overloads each
 * take a value of one BambooData enum, pick its label in a switch, and wrap both in an EnumItem
 * closed over that enum. The SyncOneWay overload also words its label by which of two locations,
 * L1 and L2, hold the item. Any value not named in a switch, including an out-of-range value cast
 * to the enum, gets that switch's default label.
 */
namespace Bamboo
{
    /// <summary>
    /// The factories never use T. Each one returns an EnumItem of its own enum type, so callers
    /// reach them through EnumItem of any type argument.
    /// </summary>
    public class EnumItem<T>
    {
        public T Value { get; set; }
        public string Display { get; set; }

        public static EnumItem<BambooData.PowerOffOption> CreateEnumItem(BambooData.PowerOffOption o)
        {
            string display;
            switch (o)
            {
                case BambooData.PowerOffOption.POWEROFF_SHUTDOWN: display = "Shutdown computer"; break;
                case BambooData.PowerOffOption.POWEROFF_SUSPEND: display = "Suspend computer"; break;
                case BambooData.PowerOffOption.POWEROFF_HIBERNATE: display = "Hibernate computer"; break;
                // Every PowerOffOption other than the three named above, cast values included, is
                // shown as "Do nothing".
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
                // The two-way label is the fallback for every SyncAction not matched above, so an
                // unknown value reads as a full sync rather than failing.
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
                // "Ask me when run" covers every ConflictResolution other than the four listed,
                // unknown values included.
                default: display = "Ask me when run"; break;
            }

            return new EnumItem<BambooData.ConflictResolution> { Value = c, Display = display };
        }


        /// <summary>
        /// The wording depends on where the item exists: both locations, only L1, or only L2. For
        /// example, SOW_LOC2_TO_LOC1_ONLY gives "Use L2's copy" when both flags are true, but
        /// "Delete from L1" when only onL1 is true.
        /// </summary>
        public static EnumItem<BambooData.SyncOneWay> CreateEnumItem(BambooData.SyncOneWay v, bool onL1, bool onL2)
        {
            // Starts as the empty string because no branch runs when both onL1 and onL2 are false,
            // and that empty label is returned.
            string display = "";
            // Each switch is a single statement, so the else-if chain below binds to these ifs
            // without braces. The first true test wins, so onL1 and onL2 together never reach the
            // single-location branches.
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
                    // With the item only on L1, SOW_MOVE_LOC2_TO_LOC1 has no case here and falls
                    // to "Do nothing".
                    case BambooData.SyncOneWay.SOW_LOC2_TO_LOC1_ONLY: display = "Delete from L1"; break;
                    case BambooData.SyncOneWay.SOW_MOVE_LOC1_TO_LOC2: display = "Move to L2"; break;
                    default: display = "Do nothing"; break;
                }

            else if (onL2)
                switch (v)
                {
                    case BambooData.SyncOneWay.SOW_LOC2_TO_LOC1_ONLY: display = "Copy to L1"; break;
                    case BambooData.SyncOneWay.SOW_LOC1_TO_LOC2_ONLY: display = "Delete from L2";
                        break;
                    // With the item only on L2, SOW_MOVE_LOC1_TO_LOC2 has no case and is labelled
                    // "Do nothing".
                    case BambooData.SyncOneWay.SOW_MOVE_LOC2_TO_LOC1: display = "Move to L1"; break;
                    default: display = "Do nothing"; break;
                }

            return new EnumItem<BambooData.SyncOneWay> { Value = v, Display = display };
        }

    }
}
