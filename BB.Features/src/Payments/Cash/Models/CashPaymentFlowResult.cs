/*
 * Pairs the outcome of a cash payment flow with an optional header-and-body popup config;
 * ViewConfig is null when the constructor gets none.
 */
using BB.Features.Payments.Cash.Subscriptions;

namespace BB.Features.Payments.Cash.Models
{
    public class CashPaymentFlowResult
    {
        public readonly PaymentFlowResult PaymentFlowResult;
        public readonly PaymentDynamicPopupViewConfig ViewConfig;

        public CashPaymentFlowResult(PaymentFlowResult paymentFlowResult, PaymentDynamicPopupViewConfig viewConfig = null)
        {
            PaymentFlowResult = paymentFlowResult;
            ViewConfig = viewConfig;
        }
    }
}
