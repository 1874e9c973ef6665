/*
 * Switches the popup header between banner, timer and expired looks by driving two state holders,
 * and writes the remaining-time text. Each mode method sets the header state, and all but
 * SetBannerMode also set the timer sub-state. SetBannerMode leaves the timer states as they were.
 */
using System;

using Monosyne;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Header
{
    internal class ChefSpecialDishHeaderComponent : IChefSpecialDishHeaderComponent
    {
        private readonly IControlComponentHolder _headerStates;
        private readonly IControlComponentHolder _timerStates;
        private readonly TextRendererNode _timerText;

        public ChefSpecialDishHeaderComponent([NotNull] ContainerNode rootNode)
        {
            _headerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("header");
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_states");
            _timerText = rootNode.FindByIdAndVerify<TextRendererNode>("tf_timer");
        }

        public void SetBannerAndTimerMode()
        {
            // The combined mode has a header state of its own, while the timer part still shows
            // the running timer.
            _headerStates.ToState("text_to_timer");
            _timerStates.ToState("timer");
        }

        public void SetTimerMode()
        {
            _headerStates.ToState("timer");
            _timerStates.ToState("timer");
        }

        public void SetBannerMode()
        {
            _headerStates.ToState("text");
        }

        public void SetExpiredMode()
        {
            // Expired reuses the header's "timer" look and changes only the timer sub-state to
            // "expired".
            _headerStates.ToState("timer");
            _timerStates.ToState("expired");
        }

        public void SetTimerText(TimeSpan timespan)
        {
            // TimeFormatter turns the span into a description with a major and a minor unit.
            _timerText.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timespan));
        }
    }
}
