/*
 * Buy-failure issue with error code 672 and no exception; its diagnostics are the payment extra,
 * warning and error attached by BuyFailedIssueBase.
 */
using System;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class BuyFailedIssue : BuyFailedIssueBase
    {
        public BuyFailedIssue(PaymentExtra paymentExtra, string warning, string error) 
            : base(paymentExtra, warning, error)
        {
        }

        public override int ErrorCode => 672;
        public override string RootCause => "Failed to initiate purchase";
        public override Exception Exception => null;
    }
}
