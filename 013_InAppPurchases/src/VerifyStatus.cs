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
        Postponed
    }
}
