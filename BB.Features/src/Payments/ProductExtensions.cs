/*
 * Null-safe checks on a store Product's currency data, used before a price's currency symbol is
 * replaced.
 */
using BB.Utils;
using InAppPurchases;

namespace BB.Features.Payments
{
    public static class ProductExtensions
    {
        public static bool IsCurrencyInfoAvailable(this Product product)
        {
            if (product == null)
                return false;
            return !product.CurrencyCode.IsNullOrEmpty() && !product.CurrencySymbol.IsNullOrEmpty();
        }

        public static bool CanReplaceCurrencySymbol(this Product product)
        {
            if (product == null)
                return false;
            // Needs the symbol to appear in the formatted text, as "$" does in "$4.99".
            return product.IsCurrencyInfoAvailable() && product.FormattedPrice.Contains(product.CurrencySymbol);
        }
    }
}
