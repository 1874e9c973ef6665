/*
 * Builds the resource path of each market asset from a feature name and a theme name: the market,
 * its config, its offers, and each popup and locked-offer tooltip view.
 */
namespace BB.Features.Market.Common.Resources
{
    internal interface IMarketPathResolver
    {
        string GetMarketPath(string featureName, string themeName);
        string GetMarketConfigPath(string featureName, string themeName);
        /// <summary>
        /// Offer paths alone also depend on an int size, besides the feature and theme names.
        /// </summary>
        string GetMarketOfferPath(string featureName, string themeName, int size);
        string GetMarketPurchasePopupPath(string featureName, string themeName);
        string GetMarketDiscountActivationPopupPath(string featureName, string themeName);
        string GetMarketTakeOrLeaveDiscountActivationPopupPath(string featureName, string themeName);
        string GetMarketCloseTakeOrLeaveDiscountPopupPath(string featureName, string themeName);
        string GetMarketUpdatedPopupPath(string featureName, string themeName);
        string GetMarketPrePurchaseOfferLockedTooltipViewPath(string featureName, string themeName);
        string GetMarketReplacingOfferLockedTooltipViewPath(string featureName, string themeName);
    }
}
