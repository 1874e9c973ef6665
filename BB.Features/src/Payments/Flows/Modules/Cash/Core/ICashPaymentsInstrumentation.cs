/*
 * Declares recording a status string for a payment together with its payment extra.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Flows.Modules.Cash.Core
{
    public interface ICashPaymentsInstrumentation
    {
        void Instrument(string status, PaymentExtra extra, IPayment<PaymentExtra> payment);
    }
}
