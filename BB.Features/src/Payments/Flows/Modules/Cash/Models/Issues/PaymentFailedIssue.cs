/*
 * Issue 6706 for a failed payment; it adds purchase and payment state from the store payment to
 * the diagnostics.
 */
using System;
using InAppPurchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class PaymentFailedIssue : CashIssueBase
    {
        /// <summary>
        /// Must be non-null and have a non-null Purchase when diagnostics are gathered, since both
        /// are dereferenced without checks.
        /// </summary>
        private readonly IPayment<PaymentExtra> _payment;

        public PaymentFailedIssue(IPayment<PaymentExtra> payment)
        {
            _payment = payment;
        }

        public override int ErrorCode => 6706;
        public override string RootCause => "Payment failed";
        public override Exception Exception => null;

        /// <summary>
        /// Keys are fixed: purchase_status, purchase_sku_type, purchase_sku taken from ProductName,
        /// purchase_error and its description, then payment_error and payment_warning with their
        /// descriptions; non-string values go through ToString.
        /// </summary>
        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            
            var purchase = _payment.Purchase;
            attachAction("purchase_status", purchase.Status.ToString());
            attachAction("purchase_sku_type", purchase.SkuType.ToString());
            attachAction("purchase_sku", purchase.ProductName);
            attachAction("purchase_error", purchase.Error.ToString());
            attachAction("purchase_error_description", purchase.ErrorDescription);
            attachAction("payment_error", _payment.Error.ToString());
            attachAction("payment_error_description", _payment.ErrorDescription);
            attachAction("payment_warning", _payment.Warning.ToString());
            attachAction("payment_warning_description", _payment.WarningDescription);
        }
    }
}
