/*
 * Buy-failure issue with code 6600 whose root cause is starting a purchase of an unfulfilled
 * payment; it shares the extra, warning and error diagnostics of BuyFailedIssueBase with
 * BuyFailedIssue.
 */
using System;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class UnfulfilledPaymentBuyFailedIssue  : BuyFailedIssueBase
    {
        public UnfulfilledPaymentBuyFailedIssue(PaymentExtra paymentExtra, string warning, string error) 
            : base(paymentExtra, warning, error)
        {
        }

        public override int ErrorCode => 6600;
        public override string RootCause => "Initiate purchase of unfulfilled payment";
        public override Exception Exception => null;
    }
}
