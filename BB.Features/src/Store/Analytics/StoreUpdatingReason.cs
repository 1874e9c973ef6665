/*
 * Reasons attached to a store refresh, as passed to RequestUpdate and SendStoreIsUpdating. They
 * are numbered 0 to 8 explicitly, so each member keeps its value even if the list is reordered.
 */
namespace BB.Features.Store.Analytics
{
    public enum StoreUpdatingReason
    {
        UserTierChanged = 0,
        CashPurchaseMade = 1,
        SaleExpired = 2,
        TabWithInvalidSaleChanged = 3,
        StatusBoostExpired = 4,
        InitiateTransactionFailed = 5,
        FreebieIsNotAvailableOrExpired = 6,
        PurchaseRecovered = 7,
        NeedShowVideoAdsTile = 8
    }
}
