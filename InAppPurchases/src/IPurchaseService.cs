using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace InAppPurchases
{
    /// <summary>
    /// Values map to store-specific failures; keep existing numbers stable, since Purchase.ToString
    /// prints them and callers may compare against them.
    /// </summary>
    public enum PurchaseError
    {
        None = 0,

        /// <summary>
        /// Purchase of a product which is unfulfilled is not allowed.
        /// </summary>
        ProductIsUnfulfilled = 1,

        /// <summary>
        /// An item is unavailable on a platform or requested item has not been found.
        /// </summary>
        ProductIsNotAvalable = 2,

        /// <summary>
        /// Payments are disabled on device. iOS-specific error.
        /// </summary>
        PaymentsRestricted = 3,

        /// <summary>
        /// Purchase failed using Google Play. Google Play store needs an update.
        /// </summary>
        GooglePlayStoreOutdated = 4,

        /// <summary>
        /// Purchase failed using Google Play.
        /// </summary>
        GooglePlayStoreError = 5,

        /// <summary>
        /// Purchase is pending.
        /// </summary>
        GooglePlayPurchasePending = 6,

        /// <summary>
        /// Failed to request products from App Store.
        /// </summary>
        AppStoreProductRequestError = 7,

        /// <summary>
        /// Failed to purchase a product in App Store.
        /// </summary>
        AppStorePurchaseError = 8,

        /// <summary>
        /// User has not agreed to App Store's terms and conditions.
        /// </summary>
        AppStoreTermsAndConditionsError = 9,

        /// <summary>
        /// App Store failure with no more specific reason.
        /// </summary>
        AppStorePurchaseUnknownError = 10,

        AmazonStorePurchaseFailed = 11,

        AmazonStorePurchaseInvalidSku = 12,
    
        AmazonStorePurchaseNotSupported = 13,

        BraintreeInvalidClientToken = 14,

        /// <summary>
        /// Failure from a store outside the ones listed above.
        /// </summary>
        CustomStoreError = 15,

        PrasStoreOutdated = 16,

        PrasStoreError = 17,

        PrasStoreDisconnected = 18,
    }

    /// <summary>
    /// An interface for purchase services.
    /// </summary>
    public interface IPurchaseService<TPurchase, in TExtra>
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        /// <summary>
        /// Raised for purchases the store hands back during restore rather than through Purchase.
        /// </summary>
        event Action<TPurchase> PurchaseRestored;

        /// <summary>
        /// Raised with the product name when a purchase is requested.
        /// </summary>
        event Action<string> PurchaseRequested;

        PurchaseType PurchaseType { get; }

        bool CanMakePayments { get; }

        /// <summary>
        /// Initializes purchase service.
        /// </summary>
        /// <returns><c>true</c>, if service was successfully initialized, <c>false</c> otherwise.</returns>
        Task<bool> Initialize();

        /// <summary>
        /// Purchases specified product name.
        /// </summary>
        /// <param name="productName">Product name.</param>
        /// <param name="extra">Additional data saved in the purchase.</param>
        Task<TPurchase> Purchase(string productName, TExtra extra);

        /// <summary>
        /// True means an earlier purchase of this product still awaits fulfillment; Purchase must
        /// not be retried until it is cleared.
        /// </summary>
        Task<bool> IsUnfulfilled(string productName);

        /// <summary>
        /// Completes delivery of a purchase with the store. The recovery flag tells whether this
        /// runs as part of recovery. Returns false when the store refuses.
        /// </summary>
        Task<bool> Fulfill(TPurchase purchase, bool recovery);

        /// <summary>
        /// Gets existing purchases (not consumable).
        /// </summary>
        /// <returns>List of items.</returns>
        Task<IList<TPurchase>> GetPurchases(bool recovery);

        /// <summary>
        /// Determines if a product is available for purchase or subscription on target platform.
        /// </summary>
        /// <returns><c>true</c>, if available was ised, <c>false</c> otherwise.</returns>
        /// <param name="productName">Product name.</param>
        Task<bool> IsAvailable(string productName);

        /// <summary>
        /// Gets the subscriptions.
        /// </summary>
        /// <returns>List of subscriptions.</returns>
        Task<IList<TPurchase>> GetSubscriptions();

        /// <summary>
        /// Finishes a purchase that the store reported as pending earlier.
        /// </summary>
        Task<TPurchase> ProcessPendingPurchase(string productName, TExtra extra);

        /// <summary>
        /// Names of products whose purchases are still pending.
        /// </summary>
        IEnumerable<string> GetPendingPurchases();
    }
}
