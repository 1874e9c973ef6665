/*
 * Wraps a Google Play BillingClient so callers get Tasks for consuming, acknowledging, querying
 * SKU details and purchases, and launching a purchase flow. The purchase flow's outcome does not
 * come back from the launch call. It arrives later through the PurchaseUpdatedListener, so
 * LaunchBillingFlow subscribes a one-shot handler to that listener before launching and completes
 * its task from there. QueryPurchases moves the client's synchronous query onto the thread pool.
 * The activity is used only as the host for the launched flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using InAppPurchases.GooglePlay.Model;
using InAppPurchases.GooglePlay.Extension;
using JetBrains.Annotations;

namespace InAppPurchases.GooglePlay.Adapters
{
    using Purchase = global::Android.BillingClient.Api.Purchase;

    class BillingClientAdapter
    {
        [NotNull] private readonly Activity _activity;
        [NotNull] private readonly BillingClient _billingClient;
        /// <summary>
        /// Source of the purchase-update events that LaunchBillingFlow waits on; each call adds its
        /// own handler and removes it once it has a result.
        /// </summary>
        [NotNull] private readonly PurchaseUpdatedListener _purchaseUpdatedListener;

        public BillingClientAdapter(
            [NotNull] Activity activity,
            [NotNull] BillingClient billingClient,
            [NotNull] PurchaseUpdatedListener purchaseUpdatedListener)
        {
            _activity = activity;
            _billingClient = billingClient;
            _purchaseUpdatedListener = purchaseUpdatedListener;
        }

        public Task<ConsumeResult> ConsumePurchase(string purchaseToken)
        {
            var consumeParams = ConsumeParams.NewBuilder()
                .SetPurchaseToken(purchaseToken)
                .Build();

            return _billingClient.ConsumeAsync(consumeParams);
        }

        public Task<BillingResult> AcknowledgePurchase(string purchaseToken)
        {
            AcknowledgePurchaseParams acknowledgePurchaseParams = AcknowledgePurchaseParams.NewBuilder()
                .SetPurchaseToken(purchaseToken)
                .Build();

            return _billingClient.AcknowledgePurchaseAsync(acknowledgePurchaseParams);
        }

        public Task<QuerySkuDetailsResult> QuerySkuDetails(IList<string> skuList, ItemType type)
        {
            var paramsBuilder = SkuDetailsParams.NewBuilder().SetSkusList(skuList).SetType(type.ToString());
            return _billingClient.QuerySkuDetailsAsync(paramsBuilder.Build());
        }

        public Task<BillingClientResult> LaunchBillingFlow(SkuDetails skuDetails)
        {
            var flowParams = BillingFlowParams.NewBuilder().SetSkuDetails(skuDetails).Build();

            var tcs = new TaskCompletionSource<BillingClientResult>();

            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            Action<BillingClientResult> purchaseUpdatedHandler = null;
            purchaseUpdatedHandler = billingFlowResult =>
            {
                string launchedForPurchase = skuDetails.Sku;

                // Updates that neither include the launched SKU nor carry a non-Ok result are
                // ignored, for example an update for some other purchase. Any non-Ok result,
                // including a user cancel, ends the wait.
                if (billingFlowResult.PurchaseList.Any(purchase => purchase.Sku == launchedForPurchase)
                    || !billingFlowResult.BillingResult.IsOk())
                {
                    // Unsubscribing before completing keeps later updates from reaching this
                    // finished flow; TrySetResult does not throw if the task was already
                    // completed.
                    _purchaseUpdatedListener.PurchaseUpdated -= purchaseUpdatedHandler;
                    tcs.TrySetResult(billingFlowResult);
                }
            };
            // The handler is subscribed before the launch so that an update arriving right after
            // the launch is not missed. The BillingResult returned by LaunchBillingFlow is not
            // used.
            _purchaseUpdatedListener.PurchaseUpdated += purchaseUpdatedHandler;
            _billingClient.LaunchBillingFlow(_activity, flowParams);
            return tcs.Task;
        }

        public bool IsReadyAndInAppsSupported()
        {
            // Returns only the client's ready flag; no feature check is made here.
            return _billingClient.IsReady;
        }

        public BillingResult IsFeatureSupported(string feature)
        {
            return _billingClient.IsFeatureSupported(feature);
        }

        public async Task<BillingClientResult> QueryPurchases(ItemType type)
        {
            // The client's QueryPurchases call is synchronous, so it runs on a pool thread.
            // Because of ConfigureAwait(false), the result is wrapped without returning to the
            // caller's context.
            Purchase.PurchasesResult result = await Task.Run(
                    () => _billingClient.QueryPurchases(type.ToString())
                )
                .ConfigureAwait(false);

            return new BillingClientResult(result.BillingResult, result.PurchasesList);
        }
    }
}
