/*
 * One row of the pass tooltip, showing a count and a remaining-time countdown on the "timer" state
 * component. StartCountdownTimer builds a Countdown driven by that component's frame pulse: each
 * update rewrites the time text, and stopping plays "expired_anim" and releases the countdown.
 * StopCountdown is the single teardown path, used by expiry, by dispose and by the tooltip when it
 * hides.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.WindowsPhone.Scene.Components;

namespace BB.Features.CollectionPass.InventoryWidget.Views
{
    public class CollectionPassInventoryTooltipItemView : ContentView, ICollectionPassInventoryTooltipItemView
    {
        private readonly IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _counterTextNode;
        private readonly AbstractTextRendererNode _timerTextNode;

        private Countdown _countdown;

        public CollectionPassInventoryTooltipItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _counterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_cp_amount");
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer");
        }

        public void SetCount(int count)
        {
            _counterTextNode.SetText(count.ToString());
        }

        public void SetTime(TimeSpan timeLeft)
        {
            _timerTextNode.SetText(TimeFormatter.ToCountdown(timeLeft));
        }

        public void SetExpiredState()
        {
            _timerStates.ToState("expired");
        }

        public void StartCountdownTimer(TimeSpan timeLeft)
        {
            // The countdown ticks on the timer component's frame pulse, so it advances only while
            // that component is pulsed.
            _countdown = new Countdown(_timerStates.FramePulse, 1000f, 0f);
            _countdown.Stopped += OnTimerStopped;
            _countdown.Updated += OnTimerUpdated;
            _countdown.Start(timeLeft);
            // The text is set at once so the starting value shows before the first update arrives.
            SetTime(timeLeft);
        }

        public void StopCountdown()
        {
            // The null guard makes repeated calls harmless, since the expiry handler, OnDispose
            // and the tooltip hide can all reach this method.
            if (_countdown is not null)
            {
                _countdown.Stopped -= OnTimerStopped;
                _countdown.Updated -= OnTimerUpdated;
                _countdown.Stop();
                _countdown.Dispose();
                _countdown = null;
            }
        }

        protected override void OnDispose()
        {
            StopCountdown();
            base.OnDispose();
        }

        private void OnTimerStopped(TimeSpan obj)
        {
            // The expiry animation state is entered before teardown; the remaining-time argument
            // is not used.
            _timerStates.ToState("expired_anim");
            StopCountdown();
        }

        private void OnTimerUpdated(TimeSpan timeLeft)
        {
            SetTime(timeLeft);
        }
    }
}
