/*
 * String names for tracked screens.
 */
namespace BB.ScreenTracking
{
    public static class ScreenNames
    {
        /// <summary>
        /// Map's value is "Lobby", not its own name.
        /// </summary>
        public const string Map = "Lobby";
        /// <summary>
        /// nameof makes each such value equal its identifier, so renaming the constant also changes
        /// the tracked string.
        /// </summary>
        public const string FriendsPanel = nameof(FriendsPanel);
        /// <summary>
        /// MenuPanel's value is "SideMenu", not its own name.
        /// </summary>
        public const string MenuPanel = "SideMenu";
        public const string BingoCity = nameof(BingoCity);
        
        public const string DailyBonus = nameof(DailyBonus);
        public const string DailyBonusSpin = nameof(DailyBonusSpin);
        
        public const string FeatureDock = nameof(FeatureDock);
        public const string GiftCenter = nameof(GiftCenter);
        public const string Collections = nameof(Collections);
        public const string Inventory = nameof(Inventory);
        public const string Quests = nameof(Quests);
        public const string StoreTab = nameof(StoreTab);
        public const string BingoCityPreloader = nameof(BingoCityPreloader);
        public const string ReconnectRequiredPopup = nameof(ReconnectRequiredPopup);
        public const string ExplanationVideo = nameof(ExplanationVideo);
        public const string ExplanationPreloader = nameof(ExplanationPreloader);
        public const string ActivateBoostPopup = nameof(ActivateBoostPopup);
        public const string Chef = nameof(Chef);
    }
}
