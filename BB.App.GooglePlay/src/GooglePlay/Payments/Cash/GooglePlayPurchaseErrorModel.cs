/*
 * Builds the shared purchase error model from a Google Play purchase. FromPurchase derives the
 * store error through GooglePlayPurchaseStoreErrorModel.CreateStoreError and passes it, with the
 * purchase, to the base model. The constructor is protected, so outside callers must use this
 * factory.
 */
using InAppPurchases.GooglePlay;

namespace BB.App.GooglePlay.Payments.Cash
{
    public class GooglePlayPurchaseErrorModel : global::BB.Features.Payments.Cash.Models.Payments.Purchases.PurchaseErrorModel
    {
        protected GooglePlayPurchaseErrorModel(GooglePlayPurchaseStoreErrorModel storeError, GooglePlayPurchase purchase)
            : base(storeError, purchase)
        {
        }

        public static GooglePlayPurchaseErrorModel FromPurchase(GooglePlayPurchase purchase)
        {
            return new GooglePlayPurchaseErrorModel(GooglePlayPurchaseStoreErrorModel.CreateStoreError(purchase), purchase);
        }
    }
}
