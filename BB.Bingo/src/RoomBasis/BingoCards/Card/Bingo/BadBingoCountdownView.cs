/*
 * Drives the "bad_bingo" control and its "tf_timer" text node of the bad bingo scene through a
 * CountdownBehavior that runs on the control's frame pulse. The owner calls StartTimer with the
 * expiry time and then ShowAsync, which writes the first text and moves the control to "play".
 * Each update callback rewrites the text. The end callback raises TimerStopped, after which the
 * owner calls HideAsync.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo
{
    /// <summary>
    /// Countdown panel shown while a card is frozen after a bad bingo; its CountdownBehavior calls
    /// back into OnStarted, OnUpdated and OnEnded.
    /// </summary>
    // Built from the bad bingo scene, the path the cards' path resolver gives for it.
    [SceneResource("builtin/bingo/card", "bad_bingo.object")]
    internal class BadBingoCountdownView : UiControl, IBadBingoCountdownView
    {
        /// <summary>
        /// Starts with an empty handler, so OnEnded can raise the event without a null check even
        /// when nothing is subscribed.
        /// </summary>
        public event Action TimerStopped = () => { };

        private readonly IControlComponentHolder _badBingoStates;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly CountdownBehavior _countdownBehavior;
        /// <summary>
        /// Passed unchanged to CountdownBehavior as its update interval and expiration threshold.
        /// </summary>
        private const float UpdateInterval = 300;
        private const float ExpirationThreshold = 0;

        public BadBingoCountdownView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _badBingoStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("bad_bingo");
            _timerTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            // Needs this view as its callback target, so it is built after the text node that
            // OnUpdated writes to has been found.
            _countdownBehavior = new CountdownBehavior(_badBingoStates.FramePulse, this, UpdateInterval, ExpirationThreshold);
        }

        public void StartTimer(DateTime expirationDateTime)
        {
            _countdownBehavior.Start(expirationDateTime);
        }

        public void PauseTimer()
        {
            _countdownBehavior.Pause();
        }

        public Task ShowAsync(TimeSpan timerTimeSpan)
        {
            // Text is set before the state change, so the panel shows the remaining time from its
            // first frame instead of waiting for the first OnUpdated.
            SetTimerText(timerTimeSpan);
            return _badBingoStates.ToStateAsync("play");
        }

        public Task HideAsync()
        {
            return _badBingoStates.ToStateAsync("hide_anim");
        }

        public void OnStarted() { }

        public void OnUpdated(TimeSpan timeSpan)
        {
            SetTimerText(timeSpan);
        }

        public void OnEnded()
        {
            TimerStopped();
        }

        protected override void OnDispose()
        {
            // The behavior is disposed before the base disposal, so it stops calling back into
            // this view first.
            _countdownBehavior.Dispose();
            base.OnDispose();
        }

        private void SetTimerText(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(TimeFormatter.ToCountdown(timeSpan, false));
        }
    }
}
