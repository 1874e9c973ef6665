/*
 * Verification issue 6720 that wraps another issue as the reason verification was postponed; its
 * root cause quotes the wrapped cause, and its diagnostics nest the wrapped issue's full
 * diagnostic info as a JSON string value.
 */
using System;
using BB.Features.Payments.Models;
using BB.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class PostponedForCurrentSessionIssue : VerificationIssue
    {
        private readonly PaymentIssue _issue;

        /// <summary>
        /// issue must be non-null, because both RootCause and the diagnostics read it.
        /// </summary>
        public PostponedForCurrentSessionIssue(PaymentIssue issue)
        {
            _issue = issue;
        }
        
        public override int ErrorCode => 6720;
        public override string RootCause => $"Verification is postponed due '{_issue.RootCause}'.";
        public override Exception Exception => null;
        
        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            attachAction("payment_verify_postpone_reason_details", _issue.GetDiagnosticInfo().ToJsonStringValue());
            attachAction("payment_verify_postpone_reason", _issue.RootCause);
        }
    }
}
