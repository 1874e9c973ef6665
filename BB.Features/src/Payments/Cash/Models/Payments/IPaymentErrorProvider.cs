/*
 * Declares building an error model from a failed SDK payment together with its purchase model.
 */
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments
{
    public interface IPaymentErrorProvider
    {
        PaymentErrorModel GetErrorFrom(IPayment<PaymentExtra> failedPayment, PurchaseModel purchaseModel);
    }
}
