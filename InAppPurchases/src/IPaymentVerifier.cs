using System.Threading.Tasks;

namespace InAppPurchases
{
    /// <summary>
    /// Settles a payment's VerifyStatus with the service provider; the task result carries no
    /// value, so the outcome is read from the payment.
    /// </summary>
    public interface IPaymentVerifier<TPurchase, TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        /// <summary>
        /// Verifies the specified payment with Service Provider if needed. 
        /// </summary>
        /// <param name="payment">Payment.</param>
        Task Verify(Payment<TPurchase, TExtra> payment);
    }
}
