/*
 * Implements the shared purchase service for Google Play on top of GooglePlayBillingService.
 * Initialize starts the billing service once and caches that task for every caller. Purchase,
 * IsUnfulfilled and Fulfill first get the product's SKU type from the provider and map it to a
 * billing item type. Purchase turns billing exceptions into a GooglePlayPurchase with a status and
 * error instead of rethrowing them. Fulfill consumes in-app items or acknowledges subscriptions
 * and reports the outcome to the observer; pending-purchase processing is not supported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using InAppPurchases.GooglePlay.Exceptions;
using InAppPurchases.GooglePlay.Extension;
using InAppPurchases.GooglePlay.Model;
using JetBrains.Annotations;
using XLog;
using Google = Android.BillingClient.Api;

namespace InAppPurchases.GooglePlay
{
    public class GooglePlayPurchaseService<TExtra> : IPurchaseService<GooglePlayPurchase, TExtra>
        where TExtra : class, new()
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(GooglePlayPurchaseService<TExtra>));

        [NotNull] private readonly GooglePlayBillingService _billingService;

        [NotNull] private readonly IGooglePlayPurchaseObserver _purchaseObserver;

        [NotNull] private readonly ISkuTypeProvider _skuTypeProvider;

        /// <summary>
        /// Set by the first Initialize call and shared by later ones. A faulted task stays cached,
        /// so later calls rethrow the same failure into the catch and return false.
        /// </summary>
        [CanBeNull] private Task<BillingServiceCapabilities> _initializationTask;

        public GooglePlayPurchaseService(
            [NotNull] GooglePlayBillingService billingService,
            [NotNull] ISkuTypeProvider skuTypeProvider,
            [NotNull] IGooglePlayPurchaseObserver purchaseObserver)
        {
            _billingService = billingService;
            _skuTypeProvider = skuTypeProvider;
            _purchaseObserver = purchaseObserver;
        }

        public PurchaseType PurchaseType => PurchaseType.GooglePlay;
        public bool CanMakePayments => true;

        public async Task<bool> Initialize()
        {
            // Double-checked lock: the outer check avoids taking the lock once the task is set,
            // and the inner check stops two threads from both starting initialization.
            if (_initializationTask == null)
            {
                lock (this)
                {
                    if (_initializationTask == null)
                    {
                        _initializationTask = _billingService.Initialize();
                    }
                }
            }

            try
            {
                BillingServiceCapabilities capabilities = await _initializationTask.ConfigureAwait(false);
                // Success needs only BillingAvailable; the in-app or subscription flag is checked
                // per product in Purchase.
                return capabilities.HasFlag(BillingServiceCapabilities.BillingAvailable);
            }
            catch (Exception ex)
            {
                Log.Error("Billing service initialization failed: ", ex);
                return false;
            }
        }

        public event Action<GooglePlayPurchase> PurchaseRestored = t => { };
        public event Action<string> PurchaseRequested = t => { };

        public async Task<GooglePlayPurchase> Purchase(string productName, TExtra extra)
        {
            var purchase = new GooglePlayPurchase {ProductName = productName};


            // Exceptions from the SKU type provider are thrown before the try block, so they
            // propagate out of Purchase.
            purchase.SkuType = await _skuTypeProvider.GetSkuType(productName).ConfigureAwait(false);
            BillingServiceCapabilities requiredCapabilities;
            // Each SKU type needs its own capability flag; for example, a Subscription needs
            // SubscriptionsAvailable even when in-app billing works.
            switch (purchase.SkuType)
            {
                case SkuType.InApp:
                    requiredCapabilities = BillingServiceCapabilities.InAppAvailable;
                    break;
                case SkuType.Subscription:
                    requiredCapabilities = BillingServiceCapabilities.SubscriptionsAvailable;
                    break;
                default:
                    requiredCapabilities = BillingServiceCapabilities.BillingUnavailable;
                    break;
            }

            // Reads the billing service's current Capabilities rather than the value awaited in
            // Initialize. If the flag is missing, the method returns a Failed purchase with
            // GooglePlayStoreOutdated and never starts a flow.
            if (!_billingService.Capabilities.HasFlag(requiredCapabilities))
            {
                Log.Error(
                    $"Purchase product '{purchase.ProductName}' failed, billing '{requiredCapabilities}' is unavailable.");

                purchase.Status = PurchaseStatus.Failed;
                purchase.Error = PurchaseError.GooglePlayStoreOutdated;
                return purchase;
            }

            try
            {
                // Billing failures arrive as exceptions. The catches go from most to least
                // specific type, because C# requires PurchaseCanceledException and
                // PurchaseAlreadyOwnedException to come before PurchaseResponseException, which
                // must come before BillingException. Any other exception type propagates.
                var googlePlayPurchase = await _billingService.PurchaseProduct(purchase.ProductName, purchase.SkuType.ToItemType())
                    .ConfigureAwait(false);

                purchase.PurchaseOriginalJson = googlePlayPurchase.OriginalJson;
                purchase.PurchaseSignature = googlePlayPurchase.Signature;
                purchase.PurchaseToken = googlePlayPurchase.PurchaseToken;
                purchase.OrderId = googlePlayPurchase.OrderId;
                // Purchased gives status Purchased. Pending gives Failed plus the
                // GooglePlayPurchasePending error. Any other state gives Failed and leaves Error
                // unchanged.
                purchase.Status = googlePlayPurchase.PurchaseState == Google.PurchaseState.Purchased
                    ? PurchaseStatus.Purchased
                    : PurchaseStatus.Failed;

                if (googlePlayPurchase.PurchaseState == Google.PurchaseState.Pending)
                {
                    purchase.Error = PurchaseError.GooglePlayPurchasePending;
                    Log.Debug($"Purchase product '{purchase.ProductName}' is in pending state.");
                }


                Log.Debug($"Purchase product '{purchase.ProductName}' completed.");
            }
            catch (PurchaseCanceledException ex)
            {
                // A user cancel sets only the UserCanceled status; Error and ErrorDescription are
                // not touched.
                Log.Debug($"Purchase product '{purchase.ProductName}' canceled {ex.Result}.", ex);
                purchase.Status = PurchaseStatus.UserCanceled;
            }
            catch (PurchaseAlreadyOwnedException ex)
            {
                Log.Error($"Purchase product '{purchase.ProductName}' failed, product is already owned {ex.Result}.");
                purchase.Status = PurchaseStatus.Failed;
                // An already-owned product is reported as ProductIsNotAvalable, with the store's
                // debug message as the description.
                purchase.Error = PurchaseError.ProductIsNotAvalable;
                purchase.ErrorDescription = ex.Result.BillingResult.DebugMessage;
            }
            catch (PurchaseResponseException ex)
            {
                Log.Error($"Purchase product '{purchase.ProductName}' failed with result {ex.Result}.", ex);
                purchase.Status = PurchaseStatus.Failed;
                purchase.Error = PurchaseError.GooglePlayStoreError;
                purchase.ErrorDescription = ex.Result.BillingResult.DebugMessage;
            }
            catch (BillingException ex)
            {
                Log.Error($"Purchase product '{purchase.ProductName}' failed.", ex);
                purchase.Status = PurchaseStatus.Failed;
                purchase.Error = PurchaseError.GooglePlayStoreError;
                // A BillingException that is not a response exception has no BillingResult, so the
                // exception text becomes the description.
                purchase.ErrorDescription = ex.ToString();
            }

            return purchase;
        }

        public async Task<bool> IsUnfulfilled(string productName)
        {
            if (productName == null) throw new ArgumentNullException(nameof(productName));

            SkuType skuType = await _skuTypeProvider.GetSkuType(productName).ConfigureAwait(false);
            Google.Purchase purchase = await _billingService.FindPurchase(productName, skuType.ToItemType())
                .ConfigureAwait(false);

            // A product counts as unfulfilled only when a purchase exists and is not acknowledged;
            // if no purchase is found, the result is false.
            return purchase != null && !purchase.IsAcknowledged;
        }

        public async Task<bool> Fulfill(GooglePlayPurchase purchase, bool recovery)
        {
            SkuType skuType = await _skuTypeProvider.GetSkuType(purchase.ProductName).ConfigureAwait(false);
            ItemType itemType = skuType.ToItemType();

            string purchaseToken;
            // A token already on the purchase is used as is. Otherwise the product's current
            // purchase is looked up, and if none is found the observer gets a consume failure.
            if (!string.IsNullOrEmpty(purchase.PurchaseToken))
            {
                purchaseToken = purchase.PurchaseToken;
            }
            else
            {
                Google.Purchase foundPurchase = await _billingService.FindPurchase(purchase.ProductName, itemType)
                    .ConfigureAwait(false);

                if (foundPurchase == null)
                {
                    _purchaseObserver.OnPurchaseConsumeFailed("Purchase not found", recovery);
                    Log.Warn($"Fulfill product '{purchase.ProductName}' failed, purchase was not found.");
                    return false;
                }

                purchaseToken = foundPurchase.PurchaseToken;
            }


            // This check runs after the token lookup. So a missing purchase is reported to the
            // observer, while a status other than Purchased, such as a pending one marked Failed,
            // returns false without notifying it.
            if (purchase.Status != PurchaseStatus.Purchased)
            {
                Log.Warn(
                    $"Fulfill product '{purchase.ProductName}' failed, purchase state is {purchase.Status}, and could not be acknowledged.");
                return false;
            }

            // In-app items are consumed so they can be bought again, while subscriptions are only
            // acknowledged; both pass their response code to IsFullFillSuccessful.
            if (itemType == ItemType.InApp)
            {
                Log.Info($"Consuming {itemType} {purchase.ProductName}");

                Google.BillingResponseCode responseCode = await _billingService.ConsumePurchase(purchaseToken)
                    .ConfigureAwait(false);

                return IsFullFillSuccessful(responseCode, recovery, purchase.ProductName);
            }

            if (itemType == ItemType.Subs)
            {
                Log.Info($"Acknowledging {itemType} {purchase.ProductName}");
                Google.BillingResponseCode responseCode = await _billingService.AcknowledgePurchase(purchaseToken)
                    .ConfigureAwait(false);
                return IsFullFillSuccessful(responseCode, recovery, purchase.ProductName);
            }

            // Any other item type returns false without notifying the observer.
            Log.Warn($"Purchase name = {purchase.ProductName}, type = {itemType} was not fullfilled.");
            return false;
        }


        /// <summary>
        /// Covers in-app purchases only; subscriptions come from GetSubscriptions, which passes
        /// recovery as false.
        /// </summary>
        public Task<IList<GooglePlayPurchase>> GetPurchases(bool recovery)
        {
            return GetPurchases(ItemType.InApp, recovery);
        }

        public async Task<bool> IsAvailable(string productName)
        {
            var skuType = SkuType.Undefined;
            try
            {
                skuType = await _skuTypeProvider.GetSkuType(productName).ConfigureAwait(false);
            }
            catch (SkuDetailException ex)
            {
                Log.Error($"Failed to check if product '{productName}' is available.", ex);
            }

            // A SkuDetailException from the provider leaves the type Undefined, so the product is
            // reported as unavailable; other exceptions propagate.
            return skuType != SkuType.Undefined;
        }


        public Task<IList<GooglePlayPurchase>> GetSubscriptions()
        {
            return GetPurchases(ItemType.Subs, false);
        }

        public Task<GooglePlayPurchase> ProcessPendingPurchase(string productName, TExtra extra)
        {
            throw new NotSupportedException("Processing of pending purchases is not supported");
        }

        public IEnumerable<string> GetPendingPurchases()
        {
            return Array.Empty<string>();
        }

        public void CancelPendingPurchase(string productName)
        {
        }

        /// <summary>
        /// Maps a consume or acknowledge response code to a boolean and notifies the observer in
        /// both cases. For example, a non-Ok code calls OnPurchaseConsumeFailed with that code in
        /// the message and returns false.
        /// </summary>
        private bool IsFullFillSuccessful(Google.BillingResponseCode code, bool recovery, string productName)
        {
            if (code == Google.BillingResponseCode.Ok)
            {
                _purchaseObserver.OnPurchaseConsumed(recovery);
                return true;
            }

            _purchaseObserver.OnPurchaseConsumeFailed(
                $"Google Play returned an error response (status code: '{code}').", recovery
            );
            Log.Error($"Fulfill product '{productName}' failed, responseCode = {code}.");
            return false;
        }

        private async Task<IList<GooglePlayPurchase>> GetPurchases(ItemType type, bool recovery)
        {
            IList<Google.Purchase> purchases = await _billingService.GetPurchases(type, recovery)
                .ConfigureAwait(false);

            // Each billing purchase maps to a GooglePlayPurchase with the same status and pending
            // rules as Purchase. The SKU type comes from the queried item type rather than from
            // the provider.
            var googlePurchases = new GooglePlayPurchase[purchases.Count];

            for (var i = 0; i < purchases.Count; i++)
            {
                Google.Purchase purchase = purchases[i];

                googlePurchases[i] = new GooglePlayPurchase
                {
                    ProductName = purchase.Sku,
                    PurchaseOriginalJson = purchase.OriginalJson,
                    PurchaseSignature = purchase.Signature,
                    OrderId = purchase.OrderId,
                    
                    Status = purchase.PurchaseState == Google.PurchaseState.Purchased
                        ? PurchaseStatus.Purchased
                        : PurchaseStatus.Failed,
                    
                    Error = purchase.PurchaseState == Google.PurchaseState.Pending
                        ? PurchaseError.GooglePlayPurchasePending
                        : PurchaseError.None,
                    
                    SkuType = type.ToSkuType(),
                    AutoRenewableSubscription = purchase.IsAutoRenewing
                };
            }

            return googlePurchases;
        }
    }
}
