/*
 * Verifier that does no checking: it marks the payment's purchase Verified at once and returns an
 * already completed task. Verify is virtual so it can be overridden.
 */
using InAppPurchases;
using Core.Utils;
using System.Threading.Tasks;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
    public class PaymentVerifierStub<TPurchase> : IPaymentVerifier<TPurchase, PaymentExtra>
        where TPurchase : Purchase
    {
        public virtual Task Verify(Payment<TPurchase, PaymentExtra> payment)
        {
            payment.Purchase.Status = PurchaseStatus.Verified;

            return TaskUtils.CompletedTask;
        }
    }
}
