/*
 * Turns a theme name into asset paths for the craft views, popups, icons and fly rewards. Assets
 * tied to a round also take a round theme name.
 */
namespace BB.Features.Craft.Common.Resources
{
    internal interface ICraftPathResolver
    {
        string GetMiniGamePopupPath(string themeName);
        string GetMiniGameConfigPath(string themeName);
        /// <summary>
        /// Round progress, tier progressive and tier paths take both the theme and the round theme,
        /// so one theme can give different paths per round.
        /// </summary>
        string GetRoundProgressPath(string themeName, string roundThemeName);
        string GetTierProgressivePath(string themeName, string roundThemeName);
        string GetTierPath(string themeName, string roundThemeName);
        string GetCreditFlyRewardPath(string themeName);
        /// <summary>
        /// Market currency has its own fly reward path here and its own icon path below, apart from
        /// the credit fly reward path.
        /// </summary>
        string GetMarketCurrencyFlyRewardPath(string themeName);
        string GetRoundCompletePopupPath(string themeName);
        string GetLevelCompletePopupPath(string themeName);
        string GetFeaturedDockIconPath(string themeName);
        /// <summary>
        /// This is a separate path from GetFeaturedDockIconPath, and it takes the same theme name.
        /// </summary>
        string GetFeaturedDockIconFaceliftPath(string themeName);
        string GetRewardIconPath(string themeName);
        string GetRulesPopupPath(string themeName);
        string GetProgressMapPopupPath(string themeName);
        string GetMilestonePath(string themeName);
        string GetMarketCurrencyIconPath(string themeName);
    }
}
