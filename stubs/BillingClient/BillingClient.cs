// Stand-in for the Google Play Billing library binding (Android.BillingClient.Api): the store is reachable but sells nothing here: no product details, nothing purchased, every purchase unavailable.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.BillingClient.Api
{
    public enum BillingResponseCode
    {
        ServiceTimeout = -3,
        FeatureNotSupported = -2,
        ServiceDisconnected = -1,
        Ok = 0,
        UserCanceled = 1,
        ServiceUnavailable = 2,
        BillingUnavailable = 3,
        ItemUnavailable = 4,
        DeveloperError = 5,
        Error = 6,
        ItemAlreadyOwned = 7,
        ItemNotOwned = 8
    }

    public enum PurchaseState
    {
        UnspecifiedState = 0,
        Purchased = 1,
        Pending = 2
    }

    public class BillingResult : Java.Lang.Object
    {
        public BillingResult(BillingResponseCode responseCode, string debugMessage)
        {
            ResponseCode = responseCode;
            DebugMessage = debugMessage;
        }

        public BillingResponseCode ResponseCode { get; }
        public string DebugMessage { get; }
    }

    public interface IPurchasesUpdatedListener : Android.Runtime.IJavaObject
    {
        void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
    }

    public interface IBillingClientStateListener : Android.Runtime.IJavaObject
    {
        void OnBillingServiceDisconnected();
        void OnBillingSetupFinished(BillingResult billingResult);
    }

    public class Purchase : Java.Lang.Object
    {
        /// <summary>
        /// Only the JSON and the signature are stored, and Sku, OrderId and the rest stay unset
        /// until assigned; the real Purchase reads all of them from the JSON.
        /// </summary>
        public Purchase(string originalJson, string signature)
        {
            OriginalJson = originalJson;
            Signature = signature;
        }

        public string OriginalJson { get; }
        public string Signature { get; }
        public string Sku { get; set; }
        public string OrderId { get; set; }
        public string PurchaseToken { get; set; }
        public bool IsAcknowledged { get; set; }
        public PurchaseState PurchaseState { get; set; }
        public bool IsAutoRenewing { get; set; }

        public class PurchasesResult : Java.Lang.Object
        {
            public PurchasesResult(BillingResult billingResult, IList<Purchase> purchasesList)
            {
                BillingResult = billingResult;
                PurchasesList = purchasesList;
            }

            public BillingResult BillingResult { get; }
            public IList<Purchase> PurchasesList { get; }
        }
    }

    public class SkuDetails : Java.Lang.Object
    {
        public SkuDetails(string sku, string type, string price, string priceCurrencyCode)
        {
            Sku = sku;
            Type = type;
            Price = price;
            PriceCurrencyCode = priceCurrencyCode;
        }

        public string Sku { get; }
        public string Type { get; }
        public string Price { get; }
        public string PriceCurrencyCode { get; }

        public override string ToString() => $"SkuDetails: {Sku} ({Type}) {Price}";
    }

    public class SkuDetailsParams : Java.Lang.Object
    {
        private SkuDetailsParams()
        {
        }

        public IList<string> SkusList { get; private set; }
        public string SkuType { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            private readonly SkuDetailsParams _params = new SkuDetailsParams();

            public Builder SetSkusList(IList<string> skusList)
            {
                _params.SkusList = skusList;
                return this;
            }

            public Builder SetType(string type)
            {
                _params.SkuType = type;
                return this;
            }

            public SkuDetailsParams Build() => _params;
        }
    }

    public class ConsumeParams : Java.Lang.Object
    {
        private ConsumeParams()
        {
        }

        public string PurchaseToken { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            private readonly ConsumeParams _params = new ConsumeParams();

            public Builder SetPurchaseToken(string purchaseToken)
            {
                _params.PurchaseToken = purchaseToken;
                return this;
            }

            public ConsumeParams Build() => _params;
        }
    }

    public class AcknowledgePurchaseParams : Java.Lang.Object
    {
        private AcknowledgePurchaseParams()
        {
        }

        public string PurchaseToken { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            private readonly AcknowledgePurchaseParams _params = new AcknowledgePurchaseParams();

            public Builder SetPurchaseToken(string purchaseToken)
            {
                _params.PurchaseToken = purchaseToken;
                return this;
            }

            public AcknowledgePurchaseParams Build() => _params;
        }
    }

    public class BillingFlowParams : Java.Lang.Object
    {
        private BillingFlowParams()
        {
        }

        public SkuDetails SkuDetails { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            private readonly BillingFlowParams _params = new BillingFlowParams();

            public Builder SetSkuDetails(SkuDetails skuDetails)
            {
                _params.SkuDetails = skuDetails;
                return this;
            }

            public BillingFlowParams Build() => _params;
        }
    }

    public class QuerySkuDetailsResult : Java.Lang.Object
    {
        public QuerySkuDetailsResult(BillingResult result, IList<SkuDetails> skuDetails)
        {
            Result = result;
            SkuDetails = skuDetails;
        }

        public BillingResult Result { get; }
        public IList<SkuDetails> SkuDetails { get; }
    }

    public class ConsumeResult : Java.Lang.Object
    {
        public ConsumeResult(BillingResult billingResult, string purchaseToken)
        {
            BillingResult = billingResult;
            PurchaseToken = purchaseToken;
        }

        public BillingResult BillingResult { get; }
        public string PurchaseToken { get; }
    }

    /// <summary>
    /// A client of a store that answers every query and sells nothing: setup succeeds, product
    /// queries find no details, purchase queries find no purchases, a billing flow ends with
    /// ItemUnavailable, and consuming or acknowledging answers ItemNotOwned.
    /// </summary>
    public class BillingClient : Java.Lang.Object
    {
        private readonly IPurchasesUpdatedListener _listener;

        private BillingClient(IPurchasesUpdatedListener listener)
        {
            _listener = listener;
        }

        public bool IsReady { get; private set; }

        public static Builder NewBuilder(Context context) => new Builder();

        public void StartConnection(IBillingClientStateListener listener)
        {
            IsReady = true;
            // Setup succeeds at once, and the listener is called before StartConnection returns;
            // the real client binds to the Play Store service and reports setup later, possibly
            // with an error code.
            listener.OnBillingSetupFinished(Ok());
        }

        public void EndConnection()
        {
            IsReady = false;
        }

        public BillingResult IsFeatureSupported(string feature)
        {
            // The feature name is ignored, so every feature is Ok while connected; the real client
            // answers per feature and can return FeatureNotSupported.
            return IsReady ? Ok() : Disconnected();
        }

        public Purchase.PurchasesResult QueryPurchases(string skuType)
        {
            return new Purchase.PurchasesResult(IsReady ? Ok() : Disconnected(), IsReady ? new List<Purchase>() : null);
        }

        public Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams @params)
        {
            return Task.FromResult(new QuerySkuDetailsResult(IsReady ? Ok() : Disconnected(), IsReady ? new List<SkuDetails>() : null));
        }

        public Task<ConsumeResult> ConsumeAsync(ConsumeParams @params)
        {
            return Task.FromResult(new ConsumeResult(IsReady ? NotOwned() : Disconnected(), @params.PurchaseToken));
        }

        public Task<BillingResult> AcknowledgePurchaseAsync(AcknowledgePurchaseParams @params)
        {
            return Task.FromResult(IsReady ? NotOwned() : Disconnected());
        }

        /// <summary>Nothing can be bought: the flow fails at once and the purchases listener hears the same result.</summary>
        public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams @params)
        {
            // The activity and params are ignored. The real client returns Ok once its purchase
            // screen is shown and tells the listener the outcome only later; here the listener is
            // called before this method returns.
            var result = IsReady
                ? new BillingResult(BillingResponseCode.ItemUnavailable, "Item is not available for purchase.")
                : Disconnected();
            _listener?.OnPurchasesUpdated(result, null);
            return result;
        }

        private static BillingResult Ok() => new BillingResult(BillingResponseCode.Ok, string.Empty);

        private static BillingResult NotOwned() => new BillingResult(BillingResponseCode.ItemNotOwned, "Item is not owned by the user.");

        private static BillingResult Disconnected() => new BillingResult(BillingResponseCode.ServiceDisconnected, "Billing service is not connected.");

        public static class SkuType
        {
            public const string Inapp = "inapp";
            public const string Subs = "subs";
        }

        public static class FeatureType
        {
            public const string Subscriptions = "subscriptions";
        }

        public class Builder : Java.Lang.Object
        {
            private IPurchasesUpdatedListener _listener;

            public Builder SetListener(IPurchasesUpdatedListener listener)
            {
                _listener = listener;
                return this;
            }

            public Builder EnablePendingPurchases() => this;

            /// <summary>
            /// Build accepts a missing listener, and LaunchBillingFlow then skips the callback; the
            /// real builder throws when no purchases listener was set.
            /// </summary>
            public BillingClient Build() => new BillingClient(_listener);
        }
    }
}
