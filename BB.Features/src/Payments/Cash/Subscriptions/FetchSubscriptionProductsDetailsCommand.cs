/*
 * Fetches subscription product details from the server and stores the converted result in the
 * shared product info holder. The API call runs inside a network execution strategy built per
 * call, and the holder is updated only when that call completes. On an empty id list, a
 * cancellation or any other outcome, the holder keeps whatever it held before.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.Payments.Cash.Subscriptions.Communication;
using Core;
using XLog;

namespace BB.Features.Payments.Cash.Subscriptions
{
    internal class FetchSubscriptionProductsDetailsCommand : IFetchSubscriptionProductsDetailsCommand
    {
        private static readonly Logger Log = PaymentsFeature.GetLogger(nameof(FetchSubscriptionProductsDetailsCommand)); 

        private readonly IPaymentsSubscriptionApi _paymentsSubscriptionApi;
        private readonly ISubscriptionProductInfoConverter _subscriptionsDtoConverter;
        private readonly ISubscriptionProductInfoHolder _subscriptionProductInfoHolder;
        private readonly System.Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

        public FetchSubscriptionProductsDetailsCommand(
            IPaymentsSubscriptionApi paymentsSubscriptionApi,
            System.Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ISubscriptionProductInfoConverter subscriptionsDtoConverter,
            ISubscriptionProductInfoHolder subscriptionProductInfoHolder)
        {
            _paymentsSubscriptionApi = paymentsSubscriptionApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _subscriptionsDtoConverter = subscriptionsDtoConverter;
            _subscriptionProductInfoHolder = subscriptionProductInfoHolder;
        }

        public async Task ExecuteAsync(string[] productIds, CancellationToken token)
        {
            // An empty id array returns at once, with no request and no change to the holder.
            if (productIds.Length == 0)
            {
                return;
            }

            // A fresh builder is taken from the factory on every execution, so strategy settings
            // are not shared between calls.
            var networkExecutionStrategy = _networkExecutionStrategyBuilderFactory()
                .IgnoreIfRecoverableException(6650,
                    "Subscription product details were not received due to error.")
                .Build<SubscriptionProductsInfoResponse>();

            var getSubscriptionDetailsResult =
                await networkExecutionStrategy.ExecuteAsync(
                    () => _paymentsSubscriptionApi.GetSubscriptionProductsInfoAsync(productIds), token);

            // A cancelled result while the caller's token is still live means the strategy stopped
            // the call for some other reason, so a warning is logged and the holder is left
            // untouched.
            if (getSubscriptionDetailsResult.IsCancelled && !token.IsCancellationRequested)
            {
                Log.Warn("Subscription product details were not received due to error." +
                         " Without the expected information, " +
                         "client will see error popup only in case, " +
                         "if he tries to buy already purchased and cancelled subscription.");
                return;
            }

            // Completed results are converted, with invalid entries dropped, and the result
            // replaces the holder's contents entirely.
            if (getSubscriptionDetailsResult.IsCompleted)
            {
                var convertedProductInfo =  _subscriptionsDtoConverter.Convert(getSubscriptionDetailsResult.Result.subscriptionProductsDetails);
                _subscriptionProductInfoHolder.Set(convertedProductInfo);
            }
        }
    }
}
