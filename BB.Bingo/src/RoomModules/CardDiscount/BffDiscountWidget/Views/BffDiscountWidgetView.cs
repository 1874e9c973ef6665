/*
 * Widget view that displays a discount percent, an optional "up to" label and a countdown to
 * expiry, with activated, deactivated and hidden states. Its countdown behavior calls back into
 * the ICountdownView methods here. Each update writes a formatted remaining time, and the "Last
 * Chance" text appears when the countdown ends or fails to start. The frame pulse of the animation
 * states node drives the countdown and is exposed for callers to schedule on.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget.Views
{
    internal class BffDiscountWidgetView : UiControl, ICountdownView, IBffDiscountWidgetView
    {
        private const string LastChanceMessage = "Last Chance";

        private readonly AbstractTextRendererNode _percent;
        private readonly AbstractTextRendererNode _timerText;
        private readonly IControlComponentHolder _upToStates;
        private readonly IControlComponentHolder _animStates;
        private readonly CountdownBehavior _countdownBehavior;

        public BffDiscountWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _percent = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_percent");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _upToStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("upto_states");
            _animStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("anim_states");
            
            FramePulse = _animStates.FramePulse;
            _countdownBehavior = new CountdownBehavior(FramePulse, this, 1000f, 1000f);
        }

        /// <summary>
        /// Taken from the animation states node in the constructor, so the controller's timers and
        /// this countdown tick on the same pulse.
        /// </summary>
        public IFramePulse FramePulse { get; }

        public void SetPercent(string percent)
        {
            _percent.SetText(percent);
        }

        public void SetExpiration(DateTime expirationTime)
        {
            // When Start reports false, the timer text shows "Last Chance" at once instead of a
            // countdown.
            if (!_countdownBehavior.Start(expirationTime))
            {
                SetLastChance();
            }
        }

        public void ChangeUpToState(bool isShow)
        {
            _upToStates.ToState(isShow ? "show" : "hide");
        }

        public void Activate()
        {
            _animStates.ToState("activate");
        }

        public void Deactivate()
        {
            _animStates.ToState("deactivate");
        }

        public void Hide()
        {
            _animStates.ToState("hidden");
        }
        
        #region Countdown implementation

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            // Each update formats the remaining span with TimeFormatter's major-and-minor
            // description before writing it to the timer text.
            var timeStr = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);
            _timerText.SetText(timeStr);
        }

        public void OnEnded()
        {
            SetLastChance();
        }

        #endregion
        
        protected override void OnDispose()
        {
            // The countdown is stopped and then disposed before the base control's own disposal
            // runs.
            _countdownBehavior.Stop();
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
        
        private void SetLastChance()
        {
            _timerText.SetText(LastChanceMessage);
        }
    }
}
