/*
 * Abstract payment problem with an error code, a root cause and an exception, plus diagnostics
 * that subclasses extend.
 */
using System.Collections.Generic;

namespace BB.Features.Payments.Models
{
    public abstract class PaymentIssue
    {
        private readonly PaymentType _paymentType;

        public abstract int ErrorCode { get; }
        public abstract string RootCause { get; }
        public abstract System.Exception Exception { get; }

        protected PaymentIssue(PaymentType paymentType)
        {
            _paymentType = paymentType;
        }

        public IReadOnlyDictionary<string, object> GetDiagnosticInfo()
        {
            var diagnosticInfo = new Dictionary<string, object>(0);
            // Each call builds a fresh dictionary. A key attached twice keeps the last value.
            AttachDiagnosticInfo((k, v) => diagnosticInfo[k] = v);
            return diagnosticInfo;
        }

        /// <summary>
        /// Overrides should call the base so payment_type stays in the output.
        /// </summary>
        protected virtual void AttachDiagnosticInfo(System.Action<string, object> attachAction)
        {
            attachAction("payment_type", _paymentType);
        }
    }
}
