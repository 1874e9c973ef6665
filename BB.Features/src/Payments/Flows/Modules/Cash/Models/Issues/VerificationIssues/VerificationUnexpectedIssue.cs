/*
 * Verification issue 6721 for an unhandled exception during verification; it holds that exception
 * as given and adds no diagnostics of its own.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class VerificationUnexpectedIssue : VerificationIssue
    {
        public VerificationUnexpectedIssue(Exception exception)
        {
            Exception = exception;
        }

        public override int ErrorCode => 6721;
        public override string RootCause => "Verification is failed due to unhandled exception.";
        public override Exception Exception { get; }
    }
}
