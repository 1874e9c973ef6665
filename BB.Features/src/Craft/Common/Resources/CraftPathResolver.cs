/*
 * Builds the remote resource paths for a craft theme. Each method fills one per-area format under
 * dynamic/features/craft/themes with the theme name and a fixed asset file name. The round methods
 * also build the file name from a round theme name. No method checks its arguments, and each call
 * returns a new string with no state kept between calls.
 */
namespace BB.Features.Craft.Common.Resources
{
    internal class CraftPathResolver : ICraftPathResolver
    {
        /// <summary>
        /// In every format, {0} takes the theme name and {1} the file name. For example,
        /// GetFeaturedDockIconPath("spring") returns
        /// "dynamic/features/craft/themes/spring/fd_icon/scene.object".
        /// </summary>
        private const string FeaturedDockIconPathFormat = "dynamic/features/craft/themes/{0}/fd_icon/{1}";
        private const string FeaturedDockIconFaceliftPathFormat = "dynamic/features/craft/themes/{0}/fd_icon_facelift/{1}";

        /// <summary>
        /// The popup, config and both fly-reward paths share this format, so changing it moves all
        /// four together.
        /// </summary>
        private const string MiniGamePath = "dynamic/features/craft/themes/{0}/main_page/{1}";
        /// <summary>
        /// The three round-related methods share this folder and differ only in the prefix they add
        /// to the round theme name.
        /// </summary>
        private const string RoundProgressPath = "dynamic/features/craft/themes/{0}/pots/{1}";
        private const string PopupsPath = "dynamic/features/craft/themes/{0}/popups/{1}";
        private const string RewardIconPathFormat = "dynamic/features/craft/themes/{0}/reward_icon/{1}";
        private const string RulesPopupPath = "dynamic/features/craft/themes/{0}/rules_page/{1}";
        private const string MapPathFormat = "dynamic/features/craft/themes/{0}/map/{1}";

        public string GetFeaturedDockIconPath(string themeName)
        {
            return string.Format(FeaturedDockIconPathFormat, themeName, "scene.object");
        }

        public string GetFeaturedDockIconFaceliftPath(string themeName)
        {
            return string.Format(FeaturedDockIconFaceliftPathFormat, themeName, "scene.object");
        }

        public string GetMiniGamePopupPath(string themeName)
        {
            return string.Format(MiniGamePath, themeName, "scene.object");
        }

        public string GetMiniGameConfigPath(string themeName)
        {
            return string.Format(MiniGamePath, themeName, "config.json");
        }

        public string GetRoundProgressPath(string themeName, string roundThemeName)
        {
            // With themeName "spring" and roundThemeName "gold", this returns
            // ".../spring/pots/pot_gold.object".
            return string.Format(RoundProgressPath, themeName, "pot_" + roundThemeName + ".object");
        }

        public string GetTierProgressivePath(string themeName, string roundThemeName)
        {
            return string.Format(RoundProgressPath, themeName, "progression_" + roundThemeName + ".object");
        }

        public string GetTierPath(string themeName, string roundThemeName)
        {
            // Both tier paths start with "progression_", so the extra "element_" is the only part
            // that tells this file apart from the tier progressive file in the same folder.
            return string.Format(RoundProgressPath, themeName, "progression_element_" + roundThemeName + ".object");
        }

        public string GetCreditFlyRewardPath(string themeName)
        {
            return string.Format(MiniGamePath, themeName, "credit_fly.object");
        }

        public string GetMarketCurrencyFlyRewardPath(string themeName)
        {
            return string.Format(MiniGamePath, themeName, "event_symbol_fly.object");
        }

        public string GetRoundCompletePopupPath(string themeName)
        {
            return string.Format(PopupsPath, themeName, "round_complete.object");
        }

        public string GetLevelCompletePopupPath(string themeName)
        {
            return string.Format(PopupsPath, themeName, "recomplete.object");
        }

        public string GetRulesPopupPath(string themeName)
        {
            return string.Format(RulesPopupPath, themeName, "scene.object");
        }

        public string GetProgressMapPopupPath(string themeName)
        {
            return string.Format(MapPathFormat, themeName, "map.object");
        }

        /// <summary>
        /// The milestone asset lives in the map folder next to the progress map popup.
        /// </summary>
        public string GetMilestonePath(string themeName)
        {
            return string.Format(MapPathFormat, themeName, "progression_element.object");
        }

        public string GetRewardIconPath(string themeName)
        {
            return string.Format(RewardIconPathFormat, themeName, "scene.object");
        }

        /// <summary>
        /// The market currency icon shares the reward_icon folder with the general reward icon and
        /// differs only by file name.
        /// </summary>
        public string GetMarketCurrencyIconPath(string themeName)
        {
            return string.Format(RewardIconPathFormat, themeName, "event_symbol.object");
        }
    }
}
