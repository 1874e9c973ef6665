/*
 * Fixed feature-name strings used as keys when raising feature loading events, plus helpers that
 * build per-tab names by joining a section prefix, an underscore and the lowercased tab.
 */
namespace BB.Features.LoadingMonitoring
{
    public static class FeatureNames
    {
        public const string City = "open_city";
        public const string FriendsCenter = "friends_center";
        public const string Teams = "teams";
        public const string Chef = "chef";
        public const string Piggy = "piggy";
        public const string OneRewardWidget = "trs_widget";
        public const string Tournament = "tournament_entry_popup";
        public const string DailyBonus = "daily_bonus";
        public const string BlitzyFortune = "blitzy_fortune";
        
        private const string GiftCenter = "gift_center";
        private const string Inventory = "inventory";
        private const string Store = "Store";

        /// <summary>
        /// Only the tab is lowercased, not the prefix: FromStoreTab("Coins") gives "Store_coins".
        /// ToLower uses the current culture, and a null tab throws.
        /// </summary>
        public static string FromStoreTab(string tab)
        {
            return $"{Store}_{tab.ToLower()}";
        }
        
        public static string FromInventoryTab(string tab)
        {
            return $"{Inventory}_{tab.ToLower()}";
        }
        
        public static string FromGiftCenterTab(string tab)
        {
            return $"{GiftCenter}_{tab.ToLower()}";
        }
    }
}
