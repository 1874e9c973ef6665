namespace InAppPurchases
{
    /// <summary>
    /// NotVerified is the zero default; NeedRetry allows another try, Unrecoverable does not.
    /// </summary>
    public enum VerifyStatus
    {
        NotVerified,
        NeedRetry,
        Verified,
        Unrecoverable,
        Fulfilled,
        NotFulfilled,
        Failed,
        Error,
        Postponed,
        AlreadyVerified,
        // The names the payment verifiers use for a verified and a failed payment.
        Success = Verified,
        SUCCESS = Verified,
        FAIL = Failed
    }
}
