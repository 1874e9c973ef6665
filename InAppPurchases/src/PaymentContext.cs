/*
 * Remembers which payment is in the main purchase flow and which is in the recovery flow, with one
 * slot for each. PaymentService captures a payment before running a flow and releases it in a
 * finally block. Capturing overwrites the slot without checking it, and releasing sets it back to
 * null.
 */
namespace InAppPurchases
{
    public class PaymentContext<TPurchase, TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        private Payment<TPurchase, TExtra> _mainFlowPayment;
        private Payment<TPurchase, TExtra> _recoveryFlowPayment;

        public Payment<TPurchase, TExtra> MainFlowPayment
        {
            get { return _mainFlowPayment; }
        }

        public Payment<TPurchase, TExtra> RecoveryFlowPayment
        {
            get { return _recoveryFlowPayment; }
        }

        public void CaptureMainFlow(Payment<TPurchase, TExtra> payment)
        {
            _mainFlowPayment = payment;
        }

        public void ReleaseMainFlow()
        {
            _mainFlowPayment = null;
        }

        public void CaptureRecoveryFlow(Payment<TPurchase, TExtra> payment)
        {
            _recoveryFlowPayment = payment;
        }

        public void ReleaseRecoveryFlow()
        {
            _recoveryFlowPayment = null;
        }
    }
}
