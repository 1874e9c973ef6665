/*
 * Issue 6709 with no exception and no extra diagnostics, signalling that recovery must run one
 * more time.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class NeedToRecoverOnceMoreIssue : CashIssueBase
    {
        public override int ErrorCode => 6709;
        public override string RootCause => "Requires to recover one more time";
        public override Exception Exception => null;
    }
}
