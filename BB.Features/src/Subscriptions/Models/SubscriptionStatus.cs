namespace BB.Features.Subscriptions.Models
{
    /// <summary>
    /// Defines possible subscription statuses on the backend
    /// </summary>
    public enum SubscriptionStatus
    {
        /// <summary>
        /// Default value before the backend status is known.
        /// </summary>
        Undefined,
        Active,
        Canceled,
        PaymentFailed,

        /// <summary>
        /// The name of Undefined that the update code uses.
        /// </summary>
        None = Undefined,

        /// <summary>
        /// Ended other than by expiry; SubscriptionFacade reads it as deactivated.
        /// </summary>
        Deactivated = PaymentFailed + 1,

        /// <summary>
        /// The name of Canceled that SubscriptionFacade reads (an expired elite boost is reported as Canceled).
        /// </summary>
        Expired = Canceled
    }
}
