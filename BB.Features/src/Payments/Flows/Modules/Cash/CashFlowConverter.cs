/*
 * Maps a cash payment DTO to a CashPaymentProduct. The SKU, cost, currency, URL and purchase type
 * come from productData1, while id, purchase context and product context come from the DTO itself.
 */
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.Cash
{
    internal class CashFlowConverter : IPaymentsFlowConverter
    {
        public PaymentType SupportedKey => PaymentType.Cash;

        public PaymentProduct Convert(PaymentProductDto dto)
        {
            // A null productData1 throws on the first member access.
            var productData = dto.productData1;
            return new CashPaymentProduct(
                dto.productId,
                productData.sku,
                productData.cost,
                productData.currency,
                productData.url,
                productData.purchaseType,
                dto.purchaseContext,
                PaymentProductContext.CreateFrom(dto.productContext)
            );
        }
    }
}
