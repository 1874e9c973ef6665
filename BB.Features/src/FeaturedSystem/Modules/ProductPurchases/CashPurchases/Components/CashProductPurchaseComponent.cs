/*
 * Immutable model of a PurchaseProduct component. It holds the product, price, currency, sale,
 * offer and purchase context data that CashProductPurchaseComponentFactory reads from the DTO.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components
{
    public class CashProductPurchaseComponent : ComponentModel
    {
        public readonly int ProductId;
        public readonly string ProductSku;
        /// <summary>
        /// The price as text, exactly as received in the component data.
        /// </summary>
        public readonly string Cost;
        public readonly string CurrencyType;
        /// <summary>
        /// Derived by the factory from CurrencyType rather than read from the data, and empty for
        /// any currency without a known symbol.
        /// </summary>
        public readonly string CurrencySymbol;
        public readonly string ProductUrl;

        public readonly int SaleId;

        /// <summary>
        /// Filled by the factory from the DTO's forceUSD field.
        /// </summary>
        public readonly bool EnforceEmbeddedPrice;

        public readonly string OfferId;
        public readonly string OfferHash;
        public readonly string PurchaseType;
        public readonly string PurchaseContext;


        public CashProductPurchaseComponent(int productId, string productSku, string cost, string currencyType, string currencySymbol, string productUrl, int saleId, bool enforceEmbeddedPrice, string offerId, string offerHash, string purchaseType, string purchaseContext) : base(ComponentType.PurchaseProduct)
        {
            ProductId = productId;
            ProductSku = productSku;
            Cost = cost;
            CurrencyType = currencyType;
            CurrencySymbol = currencySymbol;
            ProductUrl = productUrl;
            SaleId = saleId;
            EnforceEmbeddedPrice = enforceEmbeddedPrice;
            OfferId = offerId;
            OfferHash = offerHash;
            PurchaseType = purchaseType;
            PurchaseContext = purchaseContext;
        }
    }
}
