/*
 * Wraps the purchase behind a failed payment so that diagnostic and info context can be built from
 * it. Instances come only from the shared Empty value or from FromSdkPurchaseFlowError, since the
 * constructor is private.
 */
using System.Collections.Generic;
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Utils;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments
{
    public class PaymentErrorModel
    {
        /// <summary>
        /// Shared instance with no purchase; both context methods return an empty dictionary for
        /// it.
        /// </summary>
        public static readonly PaymentErrorModel Empty = new PaymentErrorModel(null);

        public readonly PurchaseModel Purchase;

        private PaymentErrorModel(PurchaseModel purchaseModel)
        {
            Purchase = purchaseModel;
        }

        public bool HasPurchase => Purchase != null;

        /// <summary>
        /// True only when a purchase is present and its Error is set; the null-conditional keeps
        /// Empty from throwing.
        /// </summary>
        public bool CausedBySdkPurchaseFlowError => Purchase?.Error != null;

        public static PaymentErrorModel FromSdkPurchaseFlowError(PurchaseModel purchaseModel)
        {
            return new PaymentErrorModel(purchaseModel);
        }

        public Dictionary<string, object> GetDiagnosticContext()
        {
            var diagnosticContext = new Dictionary<string, object>();

            if (HasPurchase)
                diagnosticContext.Merge(Purchase.GetDiagnosticContext());

            return diagnosticContext;
        }

        public Dictionary<string, object> GetInfoContext()
        {
            var diagnosticContext = new Dictionary<string, object>();

            if (HasPurchase)
                diagnosticContext.Merge(Purchase.GetInfoContext());

            return diagnosticContext;
        }
    }
}
