/*
 * Collects the node id strings and id templates used to find pick-game scene nodes, plus the
 * "ctrl" and "rnd" suffixes that the ControlNodesUtils finders are given to strip or group by.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    internal static class NodeNaming
    {
        public const string ControlNodePostfix = "ctrl";
        public const string RandomNodePostfix = "rnd";

        /// <summary>
        /// Ready to pass as the params postfix list to FindNodeWithoutPostfixes,
        /// FindNodesWithoutPostfixes or GetNodesWithPostfixes.
        /// </summary>
        public static readonly string[] AllPostfixes = {ControlNodePostfix, RandomNodePostfix};

        public const string WinTypeId = "win_type";
        public const string WinAmountId = "txt_win_amount";
        public const string WinMeterId = "total_win_meter";

        public const string ExtraPicksId = "txt_picks";
        public const string TotalWinId = "txt_total_win";
        public const string PicksLeftId = "txt_picks_count";
        public const string ShareCheckBoxId = "cb_share";

        public const string CollectId = "btn_collect";
        public const string ContinueId = "btn_continue";
        public const string CollectOnlyId = "btn_collect_only";
        public const string CollectShareId = "btn_collect_share";

        public const string ItemIdTemplate = "item_{0}";
        public const string RoundIdTemplate = "round_container_{0}";
        public const string CollectionItemPlaceholder = "item_placeholder";

        /// <summary>
        /// GetItemId(4) gives "item_4"; likewise GetRoundId(4) gives "round_container_4".
        /// </summary>
        public static string GetItemId(int index)
        {
            return string.Format(ItemIdTemplate, index);
        }

        public static string GetRoundId(int index)
        {
            return string.Format(RoundIdTemplate, index);
        }
    }
}
