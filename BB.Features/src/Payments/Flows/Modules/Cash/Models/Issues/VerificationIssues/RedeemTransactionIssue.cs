/*
 * Verification issue with the fixed code 6706, the same code as PaymentFailedIssue; the payment
 * error code given to the constructor appears only as payment_error_code in the diagnostics.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues.VerificationIssues
{
    internal class RedeemTransactionIssue : VerificationIssue
    {
        private readonly int _errorCode;

        public RedeemTransactionIssue(int errorCode)
        {
            _errorCode = errorCode;
        }
        
        public override int ErrorCode => 6706;
        public override string RootCause => "Payment error";
        public override Exception Exception => null;
        
        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            attachAction("payment_error_code", _errorCode);
        }
    }
}
