/*
 * Shows the time left until the next mission starts. Configure compares NextMissionStartTime with
 * Time.Now: if it is still ahead, a countdown on the timer states' frame pulse drives the label,
 * and if not, the view shows zero and the "expired" state at once. The countdown's stop event
 * leads to the same expired display.
 */
using System;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    internal class ChefMissionCoolOffTipView : ChefTipView, IChefMissionCoolOffTipView
    {
        private readonly IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _timerText;
        private readonly Countdown _countdown;

        public ChefMissionCoolOffTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_states");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("missions_timer");
            _countdown = new Countdown(_timerStates.FramePulse);
        }

        /// <summary>
        /// The countdown handlers are subscribed only when a countdown is actually started.
        /// OnDispose removes them either way, which does nothing for handlers that were never
        /// added.
        /// </summary>
        public void Configure(ChefMissionCoolOffExternalTipModel model)
        {
            Setup(model);

            if (model.NextMissionStartTime > Time.Now)
            {
                _countdown.Updated += OnCountdownUpdated;
                _countdown.Stopped += OnCountdownStopped;
                _countdown.Start(model.NextMissionStartTime);
            }
            else
            {
                SetTimerExpired();
            }
        }

        protected override void OnDispose()
        {
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();
            
            base.OnDispose();
        }

        private void OnCountdownUpdated(TimeSpan time)
        {
            SetTimerText(time);
        }

        private void OnCountdownStopped(TimeSpan _)
        {
            SetTimerExpired();
        }

        private void SetTimerText(TimeSpan time)
        {
            _timerText.SetText(TimeFormatter.ToCountdown(time));
        }

        /// <summary>
        /// Shared by both paths: the already-passed case in Configure and the countdown stopping.
        /// It writes a zero countdown, so the label reads as finished, and then switches to
        /// "expired".
        /// </summary>
        private void SetTimerExpired()
        {
            SetTimerText(TimeSpan.Zero);
            _timerStates.ToState("expired");
        }
    }
}
