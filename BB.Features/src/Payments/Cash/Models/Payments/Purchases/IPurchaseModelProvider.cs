/*
 * Declares converting an SDK purchase into a purchase model.
 */
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    public interface IPurchaseModelProvider
    {
        PurchaseModel GetModelFrom(Purchase purchase);
    }
}
