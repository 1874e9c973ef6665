/*
 * Verification issue 6622 for a transaction owned by another user, with no exception and no
 * diagnostics beyond the verify status.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class TransactionBelongsToAnotherUserIssue : VerificationIssue
    {
        public override int ErrorCode => 6622;
        public override string RootCause => "Verification is interrupted and postponed because transaction does belongs to another user.";
        public override Exception Exception => null;
    }
}
