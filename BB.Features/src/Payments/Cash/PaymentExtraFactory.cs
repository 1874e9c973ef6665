using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Cash
{
    /// <summary>
    /// Builds the extra of a cash payment from the product of the older cash payment flow: the
    /// product is taken as the cash flow's product, the way ExecuteProductPurchaseCommand takes it,
    /// and the cash flow's converter makes its extra.
    /// </summary>
    internal class PaymentExtraFactory : IPaymentExtraFactory
    {
        private readonly ICashPaymentExtraConverter _extraConverter;

        public PaymentExtraFactory(ICashPaymentExtraConverter extraConverter)
        {
            _extraConverter = extraConverter;
        }

        public PaymentExtra Create(ProductModel product)
        {
            return _extraConverter.ConvertToExtra(new CashPaymentProduct(product.Id, product.Sku, product.Cost,
                product.Currency, product.Url, product.PurchaseType, product.PurchaseContext,
                PaymentProductContext.CreateFrom(product.Extra)));
        }
    }
}
