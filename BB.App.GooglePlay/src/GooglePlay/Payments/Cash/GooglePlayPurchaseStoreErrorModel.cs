/*
 * Maps a Google Play purchase's error fields to a store error model with no inner error. A null
 * ErrorDescription becomes an empty string, and the error code is the ToString of purchase.Error.
 */
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using BB.Utils;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments.Cash
{
    public class GooglePlayPurchaseStoreErrorModel : PurchaseStoreErrorModel
    {
        protected GooglePlayPurchaseStoreErrorModel(string errorDescription, string errorCode, GooglePlayPurchaseStoreErrorModel innerError)
            : base(errorDescription, errorCode, innerError)
        {
        }

        public static GooglePlayPurchaseStoreErrorModel CreateStoreError(GooglePlayPurchase purchase)
        {
            // The null coalescing keeps the description non-null. For example, a null
            // ErrorDescription becomes "".
            return new GooglePlayPurchaseStoreErrorModel(purchase.ErrorDescription ?? string.Empty, purchase.Error.ToString(), null);
        }
    }
}
