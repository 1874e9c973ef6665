/*
 * Tracks whether the elite wheel is unlocked. The flag starts from the value passed to Initialize
 * and turns true when the Elite subscription facade raises SubscriptionActivated. Only the first
 * Initialize call takes effect and attaches the handler. Dispose detaches the handler only if
 * Initialize ran.
 */
using System;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;

namespace BB.Features.BlitzyFortune.Common
{
    internal sealed class BlitzyFortuneEliteStateHolder : IDisposable, IBlitzyFortuneEliteStateHolder
    {
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private bool _initialized;

        /// <summary>
        /// The factory is asked for the Elite facade once, at construction, so every call uses that
        /// same facade.
        /// </summary>
        public BlitzyFortuneEliteStateHolder(Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory) =>
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);

        public bool IsEliteWheelUnlocked { get; private set; }

        public void Initialize(bool initialEliteStatus)
        {
            if (_initialized)
            {
                return;
            }
            
            IsEliteWheelUnlocked = initialEliteStatus;

            _initialized = true;
            _eliteSubscriptionFacade.SubscriptionActivated += OnSubscriptionActivated;
        }

        public void Dispose()
        {
            if (_initialized)
            {
                _eliteSubscriptionFacade.SubscriptionActivated -= OnSubscriptionActivated;
            }
        }

        /// <summary>
        /// Nothing in this class sets the flag back to false, so it stays true after activation.
        /// </summary>
        private void OnSubscriptionActivated() => IsEliteWheelUnlocked = true;
    }
}
