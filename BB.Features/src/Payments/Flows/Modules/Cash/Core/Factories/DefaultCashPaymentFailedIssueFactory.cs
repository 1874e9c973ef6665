/*
 * Default factory that wraps a failed payment in a PaymentFailedIssue with no further processing;
 * the cash flow module registers it as ICashPaymentFailedIssueFactory.
 */
using InAppPurchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Models.Issues;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Factories
{
    internal class DefaultCashPaymentFailedIssueFactory : ICashPaymentFailedIssueFactory
    {
        public PaymentFailedIssue Create(IPayment<PaymentExtra> payment)
        {
            return new PaymentFailedIssue(payment);
        }
    }
}
