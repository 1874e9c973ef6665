/*
 * Tracks one subscription type. IsSubscriptionActive reads that type's current status from the
 * game session. Status change events from the producer are passed on as SubscriptionActivated or
 * SubscriptionDeactivated, but only for the facade's own type. Both Deactivated and Expired raise
 * SubscriptionDeactivated; other statuses raise nothing.
 */
using System;
using BB.Features.Communication;
using BB.Features.Subscriptions.Models;
using BB.Features.User.Inventory.Subscriptions;

namespace BB.Features.Subscriptions
{
    public class SubscriptionFacade : ISubscriptionFacade
    {
        private readonly SubscriptionType _type;
        private readonly GameSession _session;

        /// <summary>
        /// The empty default handlers mean the events can be invoked without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event Action SubscriptionActivated = () => {};
        public event Action SubscriptionDeactivated = () => {};

        public SubscriptionFacade(SubscriptionType type, GameSession session, ISubscriptionsEventProducer subscriptionsEventProducer)
        {
            _type = type;
            _session = session;

            // The producer subscription is made once, when the facade is constructed.
            subscriptionsEventProducer.SubscriptionStatusChanged += EventProducerOnSubscriptionStatusChanged;
        }

        public bool IsSubscriptionActive
        {
            // A type missing from the session's map counts as inactive, as does any status other
            // than Active.
            get { return _session.Subscriptions.ContainsKey(_type) && _session.Subscriptions[_type] == SubscriptionStatus.Active; }
        }

        private void EventProducerOnSubscriptionStatusChanged(SubscriptionType type, SubscriptionStatus status)
        {
            // Changes for other subscription types are ignored.
            if (_type == type)
            {
                switch (status)
                {
                    case SubscriptionStatus.Active:
                        SubscriptionActivated();
                        break;
                    case SubscriptionStatus.Deactivated:
                    case SubscriptionStatus.Expired:
                        SubscriptionDeactivated();
                        break;
                }
            }
        }
    }
}
