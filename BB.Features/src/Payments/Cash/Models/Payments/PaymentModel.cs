/*
 * View model of one transaction that joins the SDK payment, its purchase and its error model. Its
 * context methods draw only on the error model, so context data comes from the error's purchase
 * and not from the Purchase field.
 */
using System.Collections.Generic;
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Utils;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments
{
    /// <summary>
    /// Вью-модель транзации.
    /// </summary>
    public class PaymentModel
    {
        public readonly IPayment<PaymentExtra> SdkPayment;
        public readonly PaymentErrorModel Error;
        public readonly PurchaseModel Purchase;

        internal PaymentModel(IPayment<PaymentExtra> sdkPayment, PurchaseModel purchase, PaymentErrorModel error)
        {
            SdkPayment = sdkPayment;
            Error = error;
            Purchase = purchase;
        }

        /// <summary>
        /// Tests for null only: PaymentErrorModel.Empty is non-null, so HasError is true for it,
        /// yet its contexts are empty dictionaries.
        /// </summary>
        public bool HasError => Error != null;

        public bool HasPurchase => Purchase != null;

        /// <summary>
        /// Virtual, so a derived model can add entries; this base version returns a fresh
        /// dictionary on each call.
        /// </summary>
        public virtual Dictionary<string, object> GetDiagnosticContext()
        {
            var diagnosticContext = new Dictionary<string, object>();

            if (HasError)
                diagnosticContext.Merge(Error.GetDiagnosticContext());

            return diagnosticContext;
        }

        public virtual Dictionary<string, object> GetInfoContext()
        {
            var diagnosticContext = new Dictionary<string, object>();

            if (HasError)
                diagnosticContext.Merge(Error.GetInfoContext());

            return diagnosticContext;
        }
    }
}
