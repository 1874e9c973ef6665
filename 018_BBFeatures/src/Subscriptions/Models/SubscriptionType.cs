namespace BB.Features.Subscriptions.Models
{
    public enum SubscriptionType
    {
        /// <summary>
        /// Default value for a type that is not recognised.
        /// </summary>
        Unknown,
        Elite
    }
}
