namespace BB.Features.Payments.Cash.Flow
{
    /// <summary>
    /// The redeem server's result codes as OldPaymentVerifier sorts them: final failures, failures
    /// retried in a later session, and codes still counted as verified. No file gives the server's
    /// numbers, so they are numbered in the order the verifier names them.
    /// </summary>
    public enum ResponseResultCode
    {
        ProductAlreadyClaimed,
        ProductIdDoNotMatch,
        ReceiptExpired,
        RedeemExpired,
        PurchaseBelongsToOtherUser,
        SaleNotFound,
        SaleExpired,
        RedeemedFormatInvalid,
        RedeemedPurchaseMismatch,
        ServerError,
        SaveTransactionFailed,
        RedisError,
        RedeemStoreServerConnectionError,
        AgentError,
        CouldNotLockTransaction,
        ReceiptFormatInvalid,
        NoItemsToRedeem,
    }
}
