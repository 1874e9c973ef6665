/*
 * Verification issue 10021 for a subscription owned by another user, with no exception and no
 * diagnostics beyond the verify status.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class SubscriptionBelongsToAnotherUserIssue : VerificationIssue
    {
        public override int ErrorCode => 10021;
        public override string RootCause => "Verification is interrupted and postponed because transaction does belongs to another user.";
        public override Exception Exception => null;
    }
}
