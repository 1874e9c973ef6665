using System;

namespace BB.Features.Subscriptions
{
    public interface ISubscriptionFacade
    {
        /// <summary>
        /// Invoked when user subscription becomes active
        /// </summary>
        event Action SubscriptionActivated;

        /// <summary>
        /// Invoked when user subscription becomes inactive
        /// </summary>
        event Action SubscriptionDeactivated;

        /// <summary>
        /// Current state; the events above are raised when it changes.
        /// </summary>
        bool IsSubscriptionActive { get; }
    }
}
