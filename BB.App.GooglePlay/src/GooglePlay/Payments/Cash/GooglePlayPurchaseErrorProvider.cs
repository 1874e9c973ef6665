/*
 * Adapts the generic error-provider interface to Google Play. The purchase must be a
 * GooglePlayPurchase, or the cast throws InvalidCastException.
 */
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using InAppPurchases;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments.Cash
{
    class GooglePlayPurchaseErrorProvider : IPurchaseErrorProvider
    {
        public PurchaseErrorModel GetErrorFrom(Purchase purchase)
        {
            return GooglePlayPurchaseErrorModel.FromPurchase((GooglePlayPurchase) purchase);
        }
    }
}
