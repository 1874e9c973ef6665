/*
 * Declares building a payment-failed issue from an SDK payment that carries a PaymentExtra.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues;
using InAppPurchases;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Factories
{
    internal interface ICashPaymentFailedIssueFactory
    {
        PaymentFailedIssue Create(IPayment<PaymentExtra> payment);
    }
}
