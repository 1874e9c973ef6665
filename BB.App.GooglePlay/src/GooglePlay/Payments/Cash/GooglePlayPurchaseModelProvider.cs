/*
 * Turns a store purchase into a Google Play purchase model. It casts the purchase, asks the
 * injected error provider for the error model, and combines the two.
 */
using BB.Features.Payments.Cash.Models.Payments.Purchases;
using InAppPurchases;
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments.Cash
{
    class GooglePlayPurchaseModelProvider : IPurchaseModelProvider
    {
        private readonly IPurchaseErrorProvider _purchaseErrorProvider;

        public GooglePlayPurchaseModelProvider(IPurchaseErrorProvider purchaseErrorProvider)
        {
            _purchaseErrorProvider = purchaseErrorProvider;
        }

        public PurchaseModel GetModelFrom(Purchase purchase)
        {
            // The cast comes first, so a purchase of another type fails here, before the error
            // provider is called.
            var googlePlayPurchase = (GooglePlayPurchase) purchase;
            // The uncast purchase is passed on; the provider does its own cast.
            var error = _purchaseErrorProvider.GetErrorFrom(purchase);

            return new GooglePlayPurchaseModel(googlePlayPurchase, error);
        }
    }
}
