/*
 * Cash variant of the product purchase action. It fixes the payment type to Cash and carries the
 * store SKU, displayed cost, currency, sale and offer data that the cash handler forwards to the
 * payment commands.
 */
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions;
using BB.Features.Payments.Models;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Actions
{
    public class CashProductPurchaseAction : ProductPurchaseAction
    {
        /// <summary>
        /// Kept as text; the handler passes it on to the payment product without parsing it.
        /// </summary>
        public readonly string Cost;
        public readonly string CurrencyType;
        public readonly string ProductSku;
        public readonly string ProductUrl;
        public readonly int SaleId;

        /// <summary>
        /// When true, CashPurchasePriceFormatter skips the store lookup and keeps the price text it
        /// was given.
        /// </summary>
        public readonly bool EnforceEmbeddedPrice;

        public readonly string OfferId;
        public readonly string OfferHash;
        public readonly string PurchaseType;


        public CashProductPurchaseAction(int productId, string cost, string currencyType, string productSku, string productUrl,
                                         int saleId, bool enforceEmbeddedPrice, string offerId, string offerHash, string purchaseType, string purchaseContext)
            : base(productId, PaymentType.Cash, purchaseContext)
        {
            Cost = cost;
            CurrencyType = currencyType;
            ProductSku = productSku;
            ProductUrl = productUrl;
            SaleId = saleId;
            EnforceEmbeddedPrice = enforceEmbeddedPrice;
            OfferId = offerId;
            OfferHash = offerHash;
            PurchaseType = purchaseType;
        }
    }
}
