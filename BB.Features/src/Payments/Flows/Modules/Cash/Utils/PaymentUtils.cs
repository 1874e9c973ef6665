/*
 * Extracts a number from a store-formatted price string. When the string is empty or can't be
 * parsed, it logs an error and returns false with price 0.
 */
using System.Text.RegularExpressions;
using BB.Controllers;
using BB.Features.Rewards;
using BB.MonosyneExt;
using XLog;

namespace BB.Features.Payments.Flows.Modules.Cash.Utils
{
    internal static class PaymentUtils
    {
        private static readonly Logger Log = PaymentsFeature.GetLogger(nameof(PaymentUtils));
        private static readonly Regex PriceRegex = new Regex(@"[\d,.]+");
        
        public static bool TryParsePrice(string formattedPrice, out decimal price)
        {
            if (string.IsNullOrEmpty(formattedPrice))
            {
                Log.Error("Empty purchase price");
                price = default(decimal);
                return false;
            }
            
            // The regex takes the first run of digits, commas and dots, so "€ 4,99" yields "4,99",
            // which decimal.TryParse reads with the current culture. Under en-US that becomes 499,
            // so the result depends on the culture's separators. A string with no digits gives an
            // empty match, and parsing then fails.
            if (decimal.TryParse(PriceRegex.Match(formattedPrice).Value, out price))
            {
                return true;
            }
            
            Log.Error($"Failed to parse price: {formattedPrice}");
            price = default(decimal);
            return false;
        }
    }
}
