/*
 * Issue 6633 for a purchase the client blocks, with no exception; it adds the product sku under
 * product_sku after the base diagnostics, so reports show the blocked product.
 */
using System;

namespace BB.Features.Payments.Flows.Modules.Cash.Models.Issues
{
    internal class RestrictedByClientIssue : CashIssueBase
    {
        private readonly string _productSku;

        public RestrictedByClientIssue(string productSku)
        {
            _productSku = productSku;
        }

        public override int ErrorCode => 6633;
        public override string RootCause => "Purchase restricted";
        public override Exception Exception => null;

        protected override void AttachDiagnosticInfo(Action<string, object> attachAction)
        {
            base.AttachDiagnosticInfo(attachAction);
            attachAction("product_sku", _productSku);
        }
    }
}
