/*
 * Adapts a PaymentIssue to the error reporter's context: the domain is always Payments, the
 * message is the issue's root cause, and the raw fields are the issue's diagnostic info.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Payments.Models;
using System.Collections.Generic;

namespace BB.Features.Payments.Common.ErrorHandling {
    public class PaymentsErrorContext : ErrorContextBase {
        private readonly PaymentIssue _issue;
        public PaymentsErrorContext(PaymentIssue issue) {
            _issue = issue;
        }
        public override DomainCode DomainCode => DomainCode.Payments;
        public override string DomainMessage => _issue.RootCause;

        public override IReadOnlyDictionary<string, object> GetRawFields() {
            return _issue.GetDiagnosticInfo();
        }
    }
}
