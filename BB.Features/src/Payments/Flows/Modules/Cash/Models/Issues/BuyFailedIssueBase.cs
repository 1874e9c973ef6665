/*
 * Shared base for buy-failure issues: it keeps the payment extra, warning and error from
 * construction and adds them to the diagnostics after the base fields.
 */
using System;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Utils;
using BB.Features.Payments.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal abstract class BuyFailedIssueBase : CashIssueBase
    {
        private readonly PaymentExtra _paymentExtra;
        private readonly string _warning;
        private readonly string _error;

        protected BuyFailedIssueBase(PaymentExtra paymentExtra, string warning, string error)
        {
            _paymentExtra = paymentExtra;
            _warning = warning;
            _error = error;
        }

        /// <summary>
        /// Order is base fields, then the payment extra fields through CashPaymentIssueUtils, then
        /// payment_warning and payment_error as passed in, null included.
        /// </summary>
        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            CashPaymentIssueUtils.AttachPaymentExtra(_paymentExtra, attachAction);
            attachAction("payment_warning", _warning);
            attachAction("payment_error", _error);
        }
    }
}
