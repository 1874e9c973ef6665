/*
 * Turns an SDK payment into a PaymentModel by chaining two injected providers: the purchase is
 * first converted into a purchase model, and that model is then handed to the error provider. The
 * resulting model carries the original payment, the purchase model and the error together.
 */
using InAppPurchases;
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash.Models.Payments
{

    class PaymentModelProvider : IPaymentModelProvider
    {
        private readonly IPaymentErrorProvider _errorProvider;
        private readonly IPurchaseModelProvider _purchaseModelProvider;

        public PaymentModelProvider(IPaymentErrorProvider errorProvider, IPurchaseModelProvider purchaseModelProvider)
        {
            _errorProvider = errorProvider;
            _purchaseModelProvider = purchaseModelProvider;
        }

        /// <summary>
        /// A payment without a purchase gets neither a purchase model nor an error, since both are
        /// derived from the purchase.
        /// </summary>
        public PaymentModel GetModelFrom(IPayment<PaymentExtra> sdkPayment)
        {
            var sdkPurchase = sdkPayment.Purchase;

            if (sdkPurchase == null)
            {
                return new PaymentModel(sdkPayment, null, null);
            }

            var purchaseModel = _purchaseModelProvider.GetModelFrom(sdkPurchase);
            // Must run after the purchase model is built because the error provider reads it; with
            // PaymentErrorProvider this yields the Empty error unless the SDK purchase status is
            // Failed.
            var error = _errorProvider.GetErrorFrom(sdkPayment, purchaseModel);

            return new PaymentModel(sdkPayment, purchaseModel, error);
        }
    }
}
