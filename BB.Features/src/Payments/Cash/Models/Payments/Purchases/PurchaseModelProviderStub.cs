/*
 * Builds a PurchaseModel from an SDK purchase, taking its error part from the injected
 * IPurchaseErrorProvider.
 */
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    internal class PurchaseModelProviderStub : IPurchaseModelProvider
    {
        private readonly IPurchaseErrorProvider _errorProvider;

        public PurchaseModelProviderStub(IPurchaseErrorProvider errorProvider)
        {
            _errorProvider = errorProvider;
        }

        public PurchaseModel GetModelFrom(Purchase purchase)
        {
            // The error provider is called for every purchase, whatever its status.
            var error = _errorProvider.GetErrorFrom(purchase);
            return new PurchaseModel(purchase, error);
        }
    }
}
