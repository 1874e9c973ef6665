/*
 * An observer whose two callbacks do nothing, for when the service needs an observer but nothing
 * should react to payment progress.
 */
namespace InAppPurchases
{
    public class PaymentObserverStub<TPurchase, TExtra> : IPaymentObserver<TPurchase, TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        public void OnPaymentInProcess(Payment<TPurchase, TExtra> payment)
        {
        }

        public void OnPaymentResult(Payment<TPurchase, TExtra> payment)
        {
        }
    }
}
