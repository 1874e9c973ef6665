/*
 * Timer part of a decoration: it can be shown, hidden and updated with a time span, and it is
 * driven by a frame pulse.
 */
using Monosyne;
using System;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer
{
    public interface IDecorationTimerView
    {
        IFramePulse TimerFramePulse { get; }

        void ShowTimer();
        void HideTimer();
        void UpdateTimer(TimeSpan timeSpan);
    }
}
