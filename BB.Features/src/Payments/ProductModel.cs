/*
 * Holds a purchasable product's fixed fields plus a dictionary of extra key-value data. The extras
 * are merged into a private dictionary on construction and shown read-only and in ToString.
 */
using System.Collections.Generic;
using System.Text;
using BB.Utils;

namespace BB.Features.Payments
{
    public class ProductModel
    {
        private readonly Dictionary<string, object> _extra;
        public readonly int Id;
        public readonly string Sku;
        public readonly string Cost;
        public readonly string Currency;
        public readonly string Url;
        public readonly string PurchaseType;
        public readonly string PurchaseContext;

        public ProductModel(int id, string sku, string cost, string currency, string url, string purchaseType, 
            string purchaseContext, 
            IEnumerable<KeyValuePair<string, object>> extra = null)
        {
            Id = id;
            Sku = sku;
            Cost = cost;
            Currency = currency;
            Url = url;
            PurchaseType = purchaseType;
            PurchaseContext = purchaseContext;
            // Always a fresh dictionary, so Extra is never null and the caller's collection is not
            // shared.
            _extra = new Dictionary<string, object>();
            if (extra != null)
                _extra.Merge(extra);
        }

        public IReadOnlyDictionary<string, object> Extra => _extra;

        /// <summary>
        /// Prints only id, SKU and extras, such as "ProductId = 7, ProductSku = gems, sale_id = 3";
        /// cost, currency and URL are left out.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append($"ProductId = {Id}, ProductSku = {Sku}");
            foreach (var extraPair in _extra)
            {
                stringBuilder.Append($", {extraPair.Key} = {extraPair.Value}");
            }

            return stringBuilder.ToString();
        }
    }
}
