/*
 * Issue 6619 for a failed transaction initiation; it holds the caught exception as given and adds
 * no diagnostics of its own.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class InitiateTransactionIssue : CashIssueBase
    {
        public InitiateTransactionIssue(Exception exception)
        {
            Exception = exception;
        }

        public override int ErrorCode => 6619;
        public override string RootCause => "Initiate transaction failed";
        public override Exception Exception { get; }
    }
}
