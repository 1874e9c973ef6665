/*
 * Builds asset paths for the daily bonus and daily wheel views from folder names in the daily
 * bonus game config. Each property rebuilds its string on every read, so a change to the config
 * shows up in the next path returned. Bonus popup and reward views sit under the daily_bonus root
 * with the bonus folder, wheel views under the daily_wheel root with the wheel folder. The two
 * statistics table line paths join the daily_bonus root with the wheel folder instead.
 */
namespace BB.Features.DailyBonus
{
    using DailyWheel.Communication.Dto;
    using FeaturedSystem;

    internal class DailyBonusPathProvider : IDailyBonusPathProvider
    {
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;

        /// <summary>
        /// Private because callers reach the regular and gold wedge paths only through
        /// GetWedgeViewPath.
        /// </summary>
        private string RegularWedgeViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/wedges.object";
        private string PaidWedgeViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/wedges_gold.object";
        
        public DailyBonusPathProvider(IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        public string DailyBonusPopupPath =>
            $"dynamic/features/daily_bonus/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusPath}/window.object";

        public string CollecViewPath =>
            $"dynamic/features/daily_bonus/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusPath}/daily_bonus.object";

        public string CreditsRewardViewPath =>
            $"dynamic/features/daily_bonus/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusPath}/credits.object";

        public string CoinsRewardViewPath =>
            $"dynamic/features/daily_bonus/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusPath}/coins.object";
        
        #region Wheel
        public string WheelViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/daily_wheel.object";

        public string CircleViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/circle_default.object";

        public string WhiteWedgeViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/wedge_white.object";

        public string BlackWedgeViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/wedge_black.object";

        public string NextLevelTooltipPath => 
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/next_level_tooltip.object";

        public string PurchaseButtonPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/purchase_button.object";

        public string StatisticsTableLinePath =>
            $"dynamic/features/daily_bonus/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/table_line.object";

        public string StatisticsTimeLimitedTableLinePath =>
            $"dynamic/features/daily_bonus/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/table_double_line.object";

        public string LootToolTipViewPath =>
            $"dynamic/features/daily_wheel/{_featuredSystemGameConfigs.DailyBonusConfig.Config.DailyBonusWheelPath}/loot_info_tooltip.object";

        /// <summary>
        /// The only path here that does not depend on the config.
        /// </summary>
        public string WheelFireworksPath => "dynamic/features/daily_wheel/fireworks/scene.object";

        /// <summary>
        /// Regular and Discount map to the regular wedges, Bomb and WildGold to the gold ones; for
        /// example Discount gives .../wedges.object and Bomb .../wedges_gold.object. Any other
        /// value falls through to the regular path.
        /// </summary>
        public string GetWedgeViewPath(WheelSpinType type)
        {
            switch (type)
            {
                case WheelSpinType.Regular:
                case WheelSpinType.Discount:
                    return RegularWedgeViewPath;
                case WheelSpinType.Bomb:
                case WheelSpinType.WildGold:
                    return PaidWedgeViewPath;
            }

            return RegularWedgeViewPath;
        }
        #endregion
    }
}
