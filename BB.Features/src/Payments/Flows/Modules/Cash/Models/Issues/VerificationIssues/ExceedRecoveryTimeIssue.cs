/*
 * Verification issue 6620 for exceeding the transaction recovery time; it has no exception and
 * adds nothing beyond the verify status of VerificationIssue.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class ExceedRecoveryTimeIssue : VerificationIssue
    {
        public override int ErrorCode => 6620;
        public override string RootCause => "Verification is interrupted due exceeding time period for transaction recovery.";
        public override Exception Exception => null;
    }
}
