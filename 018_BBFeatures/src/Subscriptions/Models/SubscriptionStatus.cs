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
        None = Undefined
    }
}
