/*
 * Presents a verification result and its payment extra as a cash PaymentIssue, so a failed
 * verification can go through general payment-issue handling. The error code, root cause and
 * exception come from the result's Error, so the adapter needs a result that carries one. For a
 * result without an error, these properties throw a NullReferenceException.
 */
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Models;
using BB.Utils;

namespace BB.Features.Payments.Cash.Flow
{
    internal class PaymentVerificationResultIssueAdapter : PaymentIssue
    {
        private readonly PaymentsVerificationResult _verificationResult;
        private readonly PaymentExtra _paymentExtra;

        public PaymentVerificationResultIssueAdapter(PaymentsVerificationResult verificationResult, PaymentExtra paymentExtra)
            : base(PaymentType.Cash)
        {
            _verificationResult = verificationResult;
            _paymentExtra = paymentExtra;
        }

        public override int ErrorCode => _verificationResult.Error.ErrorCode;
        public override string RootCause => _verificationResult.Error.RootCause;
        public override System.Exception Exception => _verificationResult.Error.ExceptionToReport;
        
        protected override void AttachDiagnosticInfo(System.Action<string, object> attachAction)
        {
            // Base attachments go first, then the verification context, then the payment extra's
            // info; what happens to duplicate keys is up to the attach action.
            base.AttachDiagnosticInfo(attachAction);
            
            _verificationResult
                .GetDiagnosticContext()
                .ForEach(kvp => attachAction.Invoke(kvp.Key, kvp.Value));
            
            _paymentExtra
                .GetDiagnosticInfo()
                .ForEach(kvp => attachAction.Invoke(kvp.Key, kvp.Value));

        }
    }
}
