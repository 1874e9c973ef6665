namespace BB.Features.Subscriptions.Models
{
    public enum SubscriptionType
    {
        /// <summary>
        /// Default value for a type that is not recognised.
        /// </summary>
        Unknown,
        Elite,

        /// <summary>
        /// The name of Unknown that the update code uses.
        /// </summary>
        None = Unknown,

        /// <summary>
        /// The name of Unknown that the session factory uses.
        /// </summary>
        Undefined = Unknown,
        /// <summary>
        /// The name of Elite that BB.App's Facelift featured deck uses.
        /// </summary>
        LuxuryEliteBookmark = Elite
    }
}
