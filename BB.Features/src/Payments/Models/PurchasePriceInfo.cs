/*
 * Price text for a purchase: the raw price, the currency code and the formatted price.
 */
using System.Globalization;

namespace BB.Features.Payments.Models
{
    public class PurchasePriceInfo
    {
        public readonly string PurchasePrice;
        public readonly string PurchaseCurrencyCode;
        public readonly string FormattedPrice;
        public static readonly PurchasePriceInfo Default;

        public PurchasePriceInfo(string purchasePrice, string purchaseCurrencyCode, string formattedPrice)
        {
            PurchasePrice = purchasePrice;
            PurchaseCurrencyCode = purchaseCurrencyCode;
            FormattedPrice = formattedPrice;
        }

        /// <summary>
        /// The static constructor sets Default once, before first use: price "0" formatted with the
        /// invariant culture, with an empty currency code and formatted price.
        /// </summary>
        static PurchasePriceInfo() =>
            Default = new PurchasePriceInfo(decimal.Zero.ToString(CultureInfo.InvariantCulture), string.Empty, string.Empty);
    }
}
