/*
 * Builds the resource paths for market assets from a feature name and a theme name. Every method
 * fills one of two format strings with a fixed file name: the main market view, its config, offer
 * tiles, the purchase-complete popup and the locked-offer tooltips live in the "market" folder,
 * and the discount and update popups live in "market_popups".
 */
namespace BB.Features.Market.Common.Resources
{
    internal class MarketPathResolver : IMarketPathResolver
    {
        /// <summary>
        /// The placeholders are, in order, the feature name, the theme name and the file name
        /// inside the theme's market folder.
        /// </summary>
        private const string MarketPathFormat = "dynamic/features/{0}/themes/{1}/market/{2}";
        /// <summary>
        /// This has the same layout as MarketPathFormat but ends in the market_popups folder, which
        /// only the discount and market-update popups use.
        /// </summary>
        private const string MarketPopupsPathFormat = "dynamic/features/{0}/themes/{1}/market_popups/{2}";

        public string GetMarketPath(string featureName, string themeName)
        {
            // The arguments are formatted without checks, so a null feature or theme name becomes
            // an empty path segment.
            return string.Format(MarketPathFormat, featureName, themeName, "market.object");
        }

        public string GetMarketConfigPath(string featureName, string themeName)
        {
            return string.Format(MarketPathFormat, featureName, themeName, "config.json");
        }

        public string GetMarketOfferPath(string featureName, string themeName, int size)
        {
            // The offer prefab is chosen by tile size. For example, size 2 with feature "f" and
            // theme "t" gives "dynamic/features/f/themes/t/market/product_2.object".
            return string.Format(MarketPathFormat, featureName, themeName, $"product_{size}.object");
        }

        public string GetMarketPurchasePopupPath(string featureName, string themeName)
        {
            // The purchase-complete popup is kept in the market folder, not in market_popups.
            return string.Format(MarketPathFormat, featureName, themeName, "purchase_complete.object");
        }

        public string GetMarketDiscountActivationPopupPath(string featureName, string themeName)
        {
            return string.Format(MarketPopupsPathFormat, featureName, themeName, "timed_discount.object");
        }

        public string GetMarketTakeOrLeaveDiscountActivationPopupPath(string featureName, string themeName)
        {
            return string.Format(MarketPopupsPathFormat, featureName, themeName, "take_it_or_leave_it.object");
        }
        
        public string GetMarketCloseTakeOrLeaveDiscountPopupPath(string featureName, string themeName)
        {
            return string.Format(MarketPopupsPathFormat, featureName, themeName, "leave.object");
        }

        public string GetMarketUpdatedPopupPath(string featureName, string themeName)
        {
            return string.Format(MarketPopupsPathFormat, featureName, themeName, "market_update.object");
        }
        
        public string GetMarketPrePurchaseOfferLockedTooltipViewPath(string featureName, string themeName)
        {
            return string.Format(MarketPathFormat, featureName, themeName, "pre_purchase_offer_tooltip.object");
        }

        public string GetMarketReplacingOfferLockedTooltipViewPath(string featureName, string themeName)
        {
            return string.Format(MarketPathFormat, featureName, themeName, "replacing_offer_tooltip.object");
        }
    }
}
