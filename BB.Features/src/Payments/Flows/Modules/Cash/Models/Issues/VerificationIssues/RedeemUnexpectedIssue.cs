/*
 * Verification issue 6731 for an unexpected failure around the redeem HTTP call; it holds the
 * given exception and adds no diagnostics beyond the verify status.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class RedeemUnexpectedIssue : VerificationIssue
    {
        public RedeemUnexpectedIssue(Exception exception)
        {
            Exception = exception;
        }
        
        public override int ErrorCode => 6731;
        public override string RootCause => "Verification is failed due unexpected behaviour related to http infrastructure.";
        public override Exception Exception { get; }
    }
}
