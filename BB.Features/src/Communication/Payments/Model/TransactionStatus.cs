/*
 * Holds the lower-case status strings used for payment transactions, along with extension methods
 * that turn a TransactionStatusType into one of those strings. AsStringValue holds the only
 * mapping, and ToUpper builds on it. An enum member with no matching case makes both methods
 * throw.
 */
using System;

namespace BB.Features.Communication.Payments.Model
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
        public const string PurchaseConfirmation = "purchase_confirmation";
        public const string PurchaseLockSku = "purchase_lock_sku";
        
        /// <summary>
        /// Maps each listed TransactionStatusType member to its constant. For example,
        /// RedemptionFailed gives "redemption_failed". Any value without a case, such as an
        /// undefined integer cast to the enum, throws ArgumentOutOfRangeException that carries the
        /// offending value.
        /// </summary>
        public static string AsStringValue(this TransactionStatusType status)
        {
            switch (status)
            {
                case TransactionStatusType.Initiated:
                    return Initiated;
                case TransactionStatusType.Canceled:
                    return Canceled;
                case TransactionStatusType.Unavailable:
                    return Unavailable;
                case TransactionStatusType.Timeout:
                    return Timeout;
                case TransactionStatusType.Failed:
                    return Failed;
                case TransactionStatusType.Succeded:
                    return Succeded;
                case TransactionStatusType.RedemptionAttempt:
                    return RedemptionAttempt;
                case TransactionStatusType.RedemptionFailed:
                    return RedemptionFailed;
                case TransactionStatusType.RedemptionComplete:
                    return RedemptionComplete;
                case TransactionStatusType.PurchaseConfirmation:
                    return PurchaseConfirmation;
                case TransactionStatusType.PurchaseLockSku:
                    return PurchaseLockSku;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, "You're doing it wrong!");
            }
        }

        /// <summary>
        /// Upper-cases the mapped string, so PurchaseLockSku gives "PURCHASE_LOCK_SKU". It throws
        /// for the same values that AsStringValue rejects, before any casing happens.
        /// </summary>
        public static string ToUpper(this TransactionStatusType status)
        {
            return status.AsStringValue().ToUpper();
        }
    }
}
