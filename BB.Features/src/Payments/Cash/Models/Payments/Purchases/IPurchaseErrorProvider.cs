/*
 * Declares deriving a purchase error model from an SDK purchase.
 */
using InAppPurchases;

namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    public interface IPurchaseErrorProvider
    {
        PurchaseErrorModel GetErrorFrom(Purchase purchase);
    }
}
