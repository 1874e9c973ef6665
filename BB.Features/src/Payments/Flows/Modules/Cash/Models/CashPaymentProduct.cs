/*
 * Cash-priced product: a PaymentProduct fixed to PaymentType.Cash that holds the store sku, cost,
 * currency, url and purchase type, and shows the cost and currency strings unchanged as its
 * display values.
 */
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models
{
    internal class CashPaymentProduct : PaymentProduct
    {
        public readonly string Sku;
        public readonly string Cost;
        public readonly string Currency;
        public readonly string Url;
        public readonly string PurchaseType;

        public CashPaymentProduct(int productId, string sku, string cost, string currency, string url, string purchaseType, string purchaseContext, PaymentProductContext productContext) : base(productId, PaymentType.Cash, purchaseContext, productContext)
        {
            Sku = sku;
            Cost = cost;
            Currency = currency;
            Url = url;
            PurchaseType = purchaseType;
        }

        public override string DisplayCost => Cost;
        public override string DisplayCurrency => Currency;
    }
}
