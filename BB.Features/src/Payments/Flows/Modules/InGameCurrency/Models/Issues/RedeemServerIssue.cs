/*
 * Reports a failed redeem call as a payment issue. It has error code 117, root cause "Redeem
 * failed" and the server exception.
 */
using System;
using BB.Features.Payments.Flows.Common;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models.Issues
{
    internal class RedeemServerIssue : InGameCurrencyIssueBase
    {
        private readonly Exception _exception;

        public RedeemServerIssue(Exception exception)
        {
            _exception = exception;
        }

        public override int ErrorCode => 117;
        public override string RootCause => "Redeem failed";
        public override Exception Exception => _exception;

        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            // Calls the base first so payment_type is kept, then adds the exception details under
            // the Redeem label.
            base.AttachDiagnosticInfo(attachAction);
            PaymentIssueUtils.AttachServerException("Redeem", Exception, attachAction);
        }
    }
}
