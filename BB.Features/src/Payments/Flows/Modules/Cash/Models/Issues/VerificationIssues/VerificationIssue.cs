/*
 * Base for verification issues: callers set VerifyStatus after construction, and its text is added
 * as payment_verify_status after the base diagnostics; if it is never set, the enum's default
 * value is reported.
 */
using System;
using InAppPurchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal abstract class VerificationIssue : CashIssueBase
    {
        public VerifyStatus VerifyStatus { private get; set; }

        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            attachAction("payment_verify_status", VerifyStatus.ToString());
        }
    }
}
