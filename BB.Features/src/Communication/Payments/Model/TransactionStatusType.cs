/*
 * Payment transaction statuses with explicit values from zero to ten. They cover initiation,
 * outcomes, redemption steps, purchase confirmation and SKU locking.
 */
namespace BB.Features.Communication.Payments.Model
{
    public enum TransactionStatusType
    {
        Initiated = 0,
        Canceled = 1,
        Unavailable = 2,
        Timeout = 3,
        Failed = 4,
        Succeded = 5,
        RedemptionAttempt = 6,
        RedemptionFailed = 7,
        RedemptionComplete = 8,

        PurchaseConfirmation = 9,
        PurchaseLockSku = 10
    }
}
