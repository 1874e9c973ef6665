/*
 * Sets a subscription type's status. The producer's SubscriptionStatusChanged event carries a type
 * and a status.
 */
using BB.Features.Subscriptions.Models;

namespace BB.Features.User.Inventory.Subscriptions
{
    public interface ISubscriptionsEventDispatcher
    {
        void SetSubscriptionStatus(SubscriptionType type, SubscriptionStatus status);
    }

    public interface ISubscriptionsEventProducer
    {
        #region Public Events

        event System.Action<SubscriptionType, SubscriptionStatus> SubscriptionStatusChanged;

        #endregion
    }
}
