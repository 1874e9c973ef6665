/*
 * Declares converting an SDK payment that carries a PaymentExtra into the payment model.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments
{
    public interface IPaymentModelProvider
    {
        PaymentModel GetModelFrom(IPayment<PaymentExtra> sdkPayment);
    }
}
