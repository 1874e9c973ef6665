namespace BB.Features.Payments.Models
{
    /// <summary>
    /// No explicit values, so the order sets the numbers; insert new members at the end.
    /// </summary>
    public enum PaymentStatus
    {
        Failed,
        Canceled,
        Completed,
        Error,
        NeedRecovery,
        Unrecoverable,
        RestrictedByClient,
        RestrictedByServer,
        RestrictedBySku,
        InitiateTransactionFailed,
        Interrupted,
        SubscriptionTransactionBelongsToAnotherUser,
        /// <summary>
        /// Distinct from FacebookPurchaseIsPending: this one means the purchase will be refunded.
        /// </summary>
        FacebookPurchaseIsPendingAndWillBeRefunded,
        FacebookPurchaseIsPending,
        // The names BB.Bingo's bee purchase reads a featured payment's ticket by: a purchase done
        // (Completed) and one still running, a state of its own.
        PURCHASED = Completed,
        PURCHASE_IN_PROGRESS = 1421
    }
}
