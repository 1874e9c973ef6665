/*
 * Describes a store product by sku, with availability and price fields, and formats it for logs.
 */
namespace InAppPurchases
{
    public class Product
    {
        public readonly string Sku;
        public bool IsAvailable;
        public decimal Price;
        public string CurrencySymbol;
        public string CurrencyCode;
        /// <summary>
        /// Formatted price with currency symbol.
        /// </summary>
        /// <example>
        /// $5.99
        /// </example>
        public string FormattedPrice;

        public Product(string sku)
        {
            Sku = sku;
        }

        public override string ToString()
        {
            // Available products show FormattedPrice, or the raw Price when it is null;
            // unavailable ones show only the sku.
            return IsAvailable ? "Sku: " + Sku + ", FormattedPrice: " + (FormattedPrice ?? Price.ToString()) : 
                $"Product[{Sku}] not available";
        }
    }
}
