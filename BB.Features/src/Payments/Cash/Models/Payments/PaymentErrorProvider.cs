/*
 * Decides whether a payment failure came from the SDK purchase flow: only a purchase whose
 * SdkPurchase status is Failed yields an error model that carries it.
 */
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments
{

    class PaymentErrorProvider : IPaymentErrorProvider
    {
        public PaymentErrorModel GetErrorFrom(IPayment<PaymentExtra> failedPayment, PurchaseModel purchaseModel)
        {
            // A missing purchase, a missing SDK purchase, or any status other than Failed gives
            // the shared Empty model.
            if (purchaseModel == null || purchaseModel.SdkPurchase == null)
            {
                return PaymentErrorModel.Empty;
            }

            if (purchaseModel.SdkPurchase.Status != PurchaseStatus.Failed)
            {
                return PaymentErrorModel.Empty;
            }

            return PaymentErrorModel.FromSdkPurchaseFlowError(purchaseModel);
        }
    }
}
