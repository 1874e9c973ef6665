/*
 * Produces price labels for cash purchase actions from the in-app product store, falling back to
 * the price text it was already given. FormatPriceAsync looks up the product only for cash
 * purchase actions that do not enforce the embedded price, then hands it to FormatPrice.
 * FormatPrice picks either the store's formatted price or a version with the currency code in
 * place of the symbol, depending on what the font check accepts.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Actions;
using BB.Features.Payments;
using InAppPurchases;
using Newtonsoft.Json;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases
{
    internal class CashPurchasePriceFormatter : IFeaturedSystemPriceFormatter
    {
        private readonly IProductProvider _productProvider;

        public CashPurchasePriceFormatter(IProductProvider productProvider)
        {
            _productProvider = productProvider;
        }

        public string FormatPrice(Product product, string originalPrice, FontName font, Func<string, FontName, bool> supportsFormattedPriceWithCurrencySymbol)
        {
            var result = originalPrice;

            // A null or unavailable product keeps the original price.
            if (product?.IsAvailable == true)
            {
                if (supportsFormattedPriceWithCurrencySymbol(product.FormattedPrice, font))
                {
                    result = product.FormattedPrice;
                }
                else if (product.CanReplaceCurrencySymbol())
                {
                    // When the delegate rejects the formatted price for this font, the symbol is
                    // swapped for the code, so "£1.99" with code GBP becomes "GBP1.99". If neither
                    // option applies, the original price stays.
                    result = product.FormattedPrice.Replace(product.CurrencySymbol, product.CurrencyCode);
                }
            }

            return result;
        }

        public async Task<string> FormatPriceAsync(ActionModel action, string originalPrice, FontName font, Func<string, FontName, bool> supportsFormattedPriceWithCurrencySymbol, CancellationToken token)
        {
            var label = originalPrice;

            if (TryGetProductSku(action, out var productSku))
            {
                var product = await _productProvider.GetProduct(productSku);

                // A cancellation during the lookup discards the product and returns the original
                // price.
                if (!token.IsCancellationRequested)
                {
                    return FormatPrice(product, originalPrice, font, supportsFormattedPriceWithCurrencySymbol);
                }
            }

            return label;
        }

        /// <summary>
        /// The store prices every product in the same currency, so the first available one gives
        /// the code.
        /// </summary>
        public async Task<string> GetCurrencyCodeAsync(CancellationToken token)
        {
            var products = await _productProvider.GetProducts();
            if (token.IsCancellationRequested)
            {
                return string.Empty;
            }

            // When there are no products, or none is available, the result is an empty string
            // rather than null.
            return products.Values.FirstOrDefault(p => p.IsAvailable)?.CurrencyCode ?? string.Empty;
        }

        private static bool TryGetProductSku(ActionModel action, out string productSku)
        {
            productSku = string.Empty;

            if (action.Type == ActionType.ProductPurchase)
            {
                // Only cash actions qualify. Other ProductPurchase actions, and cash actions with
                // EnforceEmbeddedPrice set, return false with an empty SKU.
                if (action is CashProductPurchaseAction cashProductPurchaseAction && !cashProductPurchaseAction.EnforceEmbeddedPrice)
                {
                    productSku = cashProductPurchaseAction.ProductSku;
                    return true;
                }
            }

            return false;
        }
    }
}
