/*
 * Drives the header from the chef session. On start it picks a header mode from two facts: whether
 * all past dishes are cooked, and whether a special dish is available. When a dish is available it
 * runs a countdown to that dish's expiration. Countdown updates refresh the timer text, and when
 * the countdown stops the header switches to expired mode. The countdown is created in
 * OnInitialize and disposed in OnDispose, while its handlers are attached at each start and
 * removed at each stop.
 */
using System;

using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Header
{
    internal class ChefSpecialDishHeaderController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefSpecialDishHeaderComponent> _componentFactory;
        private readonly ChefSession _chefSession;
        private IChefSpecialDishHeaderComponent _component;
        private Countdown _expirationCountdown;

        public ChefSpecialDishHeaderController([NotNull] Func<ContainerNode, IChefSpecialDishHeaderComponent> componentFactory, [NotNull] ChefSession chefSession)
        {
            _componentFactory = componentFactory;
            _chefSession = chefSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _component = _componentFactory.Invoke(Canvas);

            _expirationCountdown = new Countdown(Canvas.GetFramePulse(), 1000f, 1000f);
        }

        protected override void OnStart()
        {
            // There are four cases. All cooked with a dish available gives banner plus timer, and
            // all cooked with none available gives banner only. Not all cooked with a dish
            // available gives timer only. Not all cooked with none available sets no mode and
            // starts no timer.
            if (_chefSession.SpecialDishStampCard.AllPastDishesAreCooked)
            {
                if (_chefSession.Restaurant.IsSpecialDishAvailable)
                {
                    _component.SetBannerAndTimerMode();
                    StartTimer();
                }
                else
                {
                    _component.SetBannerMode();
                }
            }
            else if (_chefSession.Restaurant.IsSpecialDishAvailable)
            {
                _component.SetTimerMode();
                StartTimer();
            }
        }

        protected override void OnStop()
        {
            StopTimer();
        }

        protected override void OnDispose()
        {
            _expirationCountdown.Dispose();
        }

        /// <summary>
        /// Handlers are attached here and removed in StopTimer, so each start and stop pair leaves
        /// no handler behind across restarts.
        /// </summary>
        private void StartTimer()
        {
            _expirationCountdown.Updated += ExpirationCountdownOnUpdated;
            _expirationCountdown.Stopped += ExpirationCountdownOnStopped;
            // The countdown runs toward the current special dish's expiration, read from the
            // session at start time.
            _expirationCountdown.Start(_chefSession.Restaurant.SpecialDish.Expiration);
        }

        /// <summary>
        /// OnStop calls this whether or not StartTimer ran; removing a handler that was never added
        /// does nothing for C# events.
        /// </summary>
        private void StopTimer()
        {
            _expirationCountdown.Stop();
            _expirationCountdown.Updated -= ExpirationCountdownOnUpdated;
            _expirationCountdown.Stopped -= ExpirationCountdownOnStopped;
        }

        private void ExpirationCountdownOnUpdated(TimeSpan timeSpan)
        {
            _component.SetTimerText(timeSpan);
        }

        private void ExpirationCountdownOnStopped(TimeSpan timeSpan)
        {
            // Reached when the countdown stops, switching the header to the expired look.
            _component.SetExpiredMode();
        }
    }
}
