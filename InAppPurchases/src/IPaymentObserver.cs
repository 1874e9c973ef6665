/*
 * Receives callbacks about a payment while it is being processed and when its result is available.
 */
namespace InAppPurchases
{
    public interface IPaymentObserver<TPurchase, TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        void OnPaymentInProcess(Payment<TPurchase, TExtra> payment);
        void OnPaymentResult(Payment<TPurchase, TExtra> payment);
    }
}
