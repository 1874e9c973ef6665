/*
 * A purchase request for a product paid with in-game currency. It fixes the payment type to
 * InGameCurrency and adds the price and currency that the handler passes into
 * InGameCurrencyPaymentProduct.
 */
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.Payments.Models;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Actions
{
    public class IacProductPurchaseAction : ProductPurchaseAction
    {
        public readonly int Cost;
        public readonly CurrencyType CurrencyType;

        public IacProductPurchaseAction(int productId, int cost, CurrencyType currencyType, string purchaseContext) : base(productId, PaymentType.InGameCurrency, purchaseContext)
        {
            Cost = cost;
            CurrencyType = currencyType;
        }
    }
}
