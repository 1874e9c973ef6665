/*
 * Declares a cancellable command that fetches subscription product details for the given product
 * ids.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Payments.Cash.Subscriptions
{
    public interface IFetchSubscriptionProductsDetailsCommand
    {
        Task ExecuteAsync(string[] productIds, CancellationToken token);
    }
}
