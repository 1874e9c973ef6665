/*
 * String constants for cash transaction status values, written in lowercase snake case. Any
 * comparison sees the string values, not the member names, so a member can be renamed without
 * changing what it matches.
 */
namespace BB.Features.Payments.Flows.Modules.Cash.Core
{
    public static class TransactionStatus
    {
        public const string Initiated = "initiated";
        public const string Canceled = "canceled";
        public const string Unavailable = "unavailable";
        public const string Timeout = "timeout";
        public const string Failed = "failed";
        public const string Succeded = "succeeded";
        public const string RedemptionAttempt = "redemption_attempt";
        public const string RedemptionFailed = "redemption_failed";
        public const string RedemptionComplete = "redemption_complete";

        /// <summary>
        /// These two values share the same snake case form as the statuses above and sit in the
        /// same set of constants.
        /// </summary>
        public const string PurchaseConfirmation = "purchase_confirmation";
        public const string PurchaseLockSku = "purchase_lock_sku";
    }
}
