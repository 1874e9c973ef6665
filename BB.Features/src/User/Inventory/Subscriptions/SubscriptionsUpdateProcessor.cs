/*
 * Keeps the session's subscription statuses in step with explicit updates and with elite
 * consumable boosts, and raises an event after each stored change. The constructor subscribes to
 * the boosts manager's activation and expiry events, and Dispose detaches them.
 */
using System;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Communication;
using BB.Features.Subscriptions.Models;

namespace BB.Features.User.Inventory.Subscriptions
{
    public class SubscriptionsUpdateProcessor : ISubscriptionsEventDispatcher, ISubscriptionsEventProducer, IDisposable
    {
        private readonly GameSession _gameSession;
        private readonly IBoostsManager _boostsManager;

        /// <summary>
        /// Starts as an empty delegate, so raising it needs no null check when nothing is
        /// subscribed.
        /// </summary>
        public event Action<SubscriptionType, SubscriptionStatus> SubscriptionStatusChanged = delegate { };

        public SubscriptionsUpdateProcessor(GameSession gameSession, IBoostsManager boostsManager)
        {
            _gameSession = gameSession;
            _boostsManager = boostsManager;

            _boostsManager.BoostActivated += OnBoostActivated;
            _boostsManager.BoostExpired += OnBoostExpired;
        }

        public void SetSubscriptionStatus(SubscriptionType type, SubscriptionStatus status)
        {
            // A None type or a None status is dropped without storing anything or raising the
            // event.
            if (type == SubscriptionType.None || status == SubscriptionStatus.None)
            {
                return;
            }

            _gameSession.Subscriptions[type] = status;
            // Raised after the session is updated, so handlers that read the session see the new
            // status.
            SubscriptionStatusChanged(type, status);
        }

        public void Dispose()
        {
            _boostsManager.BoostActivated -= OnBoostActivated;
            _boostsManager.BoostExpired -= OnBoostExpired;
        }

        private void OnBoostActivated(BoostModel boost)
        {
            // Other boost types leave subscriptions unchanged.
            if (boost.Type == BoostType.EliteConsumable)
            {
                SetSubscriptionStatus(SubscriptionType.Elite, SubscriptionStatus.Active);
            }
        }

        private void OnBoostExpired(BoostModel boost)
        {
            if (boost.Type == BoostType.EliteConsumable)
            {
                SetSubscriptionStatus(SubscriptionType.Elite, SubscriptionStatus.Canceled);
            }
        }
    }
}
