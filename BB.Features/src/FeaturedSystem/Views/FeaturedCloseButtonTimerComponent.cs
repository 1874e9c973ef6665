/*
 * Drives a popup's close button from a close-button model. With a visible timer, it runs a
 * CountdownBehavior that reports back through ICountdownView: OnStarted switches the timer node to
 * its "timer" state, OnUpdated writes the remaining seconds into tf_timer, and OnEnded switches to
 * "btn_show". The behavior's Stopped event then raises CloseButtonIsShown. Without a timer, it
 * hides the button, waits out the delay on the frame pulse, then shows the button and raises the
 * event unless cancelled.
 */
using System;
using System.Threading;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Communication.StaticData;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Views
{
    public class FeaturedCloseButtonTimerComponent : IFeaturedCloseButtonTimerComponent, ICountdownView
    {        
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action CloseButtonIsShown = () => { };

        private readonly IControlComponentHolder _timerStates;
        private readonly AbstractNode _closeButtonNode;
        private readonly AbstractTextRendererNode _timerTextNode;
        
        private CountdownBehavior _countdownBehavior;

        public FeaturedCloseButtonTimerComponent(ControlNode timerNode, AbstractNode closeButtonNode)
        {
            _timerStates = timerNode;
            _closeButtonNode = closeButtonNode;

            _timerTextNode = timerNode.FindById<AbstractTextRendererNode>("tf_timer").VerifyElementNotNull("tf_timer");
        }

        public async void Start(FeaturePopupCloseButtonModel closeButtonModel, CancellationToken token)
        {
            if (closeButtonModel.ShowCloseTimer)
            { 
                // Disposes any countdown left from an earlier Start before replacing it.
                _countdownBehavior.DisposeIfNotNull();
                _countdownBehavior = new CountdownBehavior(_timerStates.FramePulse, this, 300f, 1000f);
                _countdownBehavior.Start(Time.Now + closeButtonModel.CloseButtonDelay);
                _countdownBehavior.Stopped += () =>
                {
                    CloseButtonIsShown();
                };
                // Cancellation tears the countdown down and clears the field, so a later Start or
                // Dispose sees no live countdown.
                token.Register(() =>
                {
                    _countdownBehavior.DisposeIfNotNull();
                    _countdownBehavior = null;
                });
            }
            else
            {
                _closeButtonNode.Visible = false;
                // The delay is converted to milliseconds, e.g. 2.5 s becomes 2500.
                await MonosyneTimer.WaitSafeAsync((float)(closeButtonModel.CloseButtonDelay.TotalSeconds * 1000), _timerStates.FramePulse, token);

                // If the token fired during the wait, the button stays hidden and no event is
                // raised.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                _closeButtonNode.Visible = true;
                CloseButtonIsShown();
            }
        }

        public void OnStarted()
        {
            _timerStates.ToState("timer");
        }

        public void OnUpdated(TimeSpan delay)
        {
            // Rounds to the nearest whole second, e.g. 4.6 s shows 5; the default Math.Round
            // rounds halves to even, so 2.5 s shows 2.
            var seconds = (int) Math.Round(delay.TotalSeconds);
            LanguageManager.Localize(_timerTextNode, 360, new[] {seconds.ToString()});
        }

        public void OnEnded()
        {
            _timerStates.ToState("btn_show");

        }

        public void Dispose()
        {
            _countdownBehavior.DisposeIfNotNull();
        }
    }
}
