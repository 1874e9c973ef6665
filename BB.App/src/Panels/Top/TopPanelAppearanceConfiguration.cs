namespace BB.App.Panels.Top
{
    public class TopPanelAppearanceConfiguration
    {
        public readonly bool TopPanelBackgroundIsVisible;
        public readonly bool PiggyWidgetHoverSoundIsEnabled;
        
        public TopPanelAppearanceConfiguration(bool topPanelBackgroundIsVisible, bool piggyWidgetHoverSoundIsEnabled)
        {
            TopPanelBackgroundIsVisible = topPanelBackgroundIsVisible;
            PiggyWidgetHoverSoundIsEnabled = piggyWidgetHoverSoundIsEnabled;
        }

        /// <summary>
        /// The legacy map's and games' form (showBalance/showCoinShop, canCollapseDesignBg/useTopSafeAreaOffset):
        /// this configuration has no such fields, so the panel shows its background and the piggy's hover sound as
        /// the other maps' (true, true) do.
        /// </summary>
        public TopPanelAppearanceConfiguration(bool showBalance = true, bool showCoinShop = true, bool canCollapseDesignBg = true, bool useTopSafeAreaOffset = true)
            : this(true, true)
        {
        }
    }
}
