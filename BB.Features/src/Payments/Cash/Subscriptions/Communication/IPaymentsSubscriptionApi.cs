/*
 * Declares an asynchronous request for subscription product info covering an array of product ids.
 */
using System.Threading.Tasks;

namespace BB.Features.Payments.Cash.Subscriptions.Communication
{
    public interface IPaymentsSubscriptionApi
    {
        Task<SubscriptionProductsInfoResponse> GetSubscriptionProductsInfoAsync(string[] productIds);
    }
}
