/*
 * Shows a store header timer whose type state and opening animation are chosen by the caller, and
 * raises Expired when its countdown stops. Each Show or ShowAnimated builds a fresh Countdown
 * through SetUpSaleTimer, which first tears down the previous one. The new countdown's disposal is
 * tied to the caller's cancellation token. Hide and Dispose release the current countdown. Show or
 * ShowAnimated must run before a countdown exists.
 */
using System;
using System.Threading;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Diagnostics;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public sealed class StoreTimerComponent : IStoreTimerComponent, IDisposable
    {
        public event Action Expired = () => { };

        private const float ExpirationThreshold = 0;

        private readonly IControlComponentHolder _timerControlNode;
        private readonly IControlComponentHolder _timerTypeStates;

        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IFramePulse _framePulse;

        /// <summary>
        /// Null until the first Show or ShowAnimated, then replaced by each later call.
        /// </summary>
        private Countdown _countdown;
        /// <summary>
        /// Registers the disposal callback on the token from the latest Show call. It is released
        /// together with the countdown, so an earlier token cannot dispose a newer countdown.
        /// </summary>
        private CancellationTokenRegistration _tokenRegistration;

        public StoreTimerComponent(ContainerNode rootNode)
        {
            _timerControlNode = rootNode.FindByIdAndVerify<IControlComponentHolder>("header_timer");
            _timerTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_states");
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer_reward");

            _framePulse = rootNode.GetFramePulse();
        }

        public void Show(string type, DateTime endTime, CancellationToken token)
        {
            SetUpSaleTimer(type, "show", token);
            _countdown.Start(endTime);
        }

        public void ShowAnimated(string type, DateTime endTime, CancellationToken token)
        {
            SetUpSaleTimer(type, "show_delayed", token);
            _countdown.Start(endTime);
        }

        public void Hide()
        {
            DisposeCountdownIfNotNull();
            _timerControlNode.ToState("hide");
        }

        public void Dispose()
        {
            DisposeCountdownIfNotNull();
        }

        private void SetUpSaleTimer(string type, string openingState, CancellationToken token)
        {
            // The old countdown and its token registration are torn down before new ones are made,
            // so only one countdown drives the text and Expired.
            DisposeCountdownIfNotNull();

            _countdown = new Countdown(_framePulse, updateInterval: (int) Constants.MillisecondsInSecond, expirationThreshold: ExpirationThreshold);
            _countdown.Updated += OnUpdated;
            _countdown.Stopped += OnStopped;

            // Cancelling the token disposes the countdown but leaves the displayed state as it is,
            // so the timer text just stops updating.
            _tokenRegistration = token.Register(() =>
            {
                DisposeCountdownIfNotNull();
            });

            SetupTimerState(type, openingState);
        }

        private void DisposeCountdownIfNotNull()
        {
            if (_countdown != null)
            {
                _tokenRegistration.DisposeIfNotNull();
                _countdown.Updated -= OnUpdated;
                _countdown.Stopped -= OnStopped;
                _countdown.Dispose();
            }
        }

        private void OnUpdated(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(timeSpan.ToCountdown());
        }

        private void OnStopped(TimeSpan timeSpan)
        {
            Expired();
        }

        private void SetupTimerState(string type, string openingState)
        {
            // The caller's type string is used directly as a state name on the "timer_states"
            // holder, so it must match one of that holder's states.
            _timerTypeStates.ToState(type);
            _timerControlNode.ToState(openingState);
        }
    }
}
