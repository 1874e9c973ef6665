/*
 * Makes error models that have no store error, so CausedByStoreError is false for every model it
 * creates.
 */
namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    internal class PurchaseErrorProviderStub : IPurchaseErrorProvider
    {
        public PurchaseErrorModel GetErrorFrom(InAppPurchases.Purchase purchase)
        {
            return new PurchaseErrorModel(null, purchase);
        }
    }
}
