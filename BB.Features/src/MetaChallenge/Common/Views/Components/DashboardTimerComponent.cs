/*
 * Shows a countdown on a dashboard node. SetStartTime turns a long into a DateTime and starts a
 * Countdown that runs on the root node's frame pulse. Its Updated event writes the day, hour,
 * minute and second texts and picks a layout state, and its Stopped event switches the node to
 * "expired". Dispose removes both handlers before it disposes the countdown.
 */
using System;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.MetaChallenge.Common.Views.Components
{
    public class DashboardTimerComponent : IDashboardTimerComponent, IDisposable
    {
        private readonly AbstractTextRendererNode _daysText;
        private readonly AbstractTextRendererNode _hoursText;
        private readonly AbstractTextRendererNode _minutesText;
        private readonly AbstractTextRendererNode _secondsText;

        private readonly ControlNode _timerStates;
        private readonly Countdown _countdown;

        public DashboardTimerComponent(ControlNode componentRootNode)
        {
            _timerStates = componentRootNode;
            _daysText = componentRootNode.FindById<AbstractTextRendererNode>("days_tf");
            _hoursText = componentRootNode.FindById<AbstractTextRendererNode>("hours_tf");
            _minutesText = componentRootNode.FindById<AbstractTextRendererNode>("minutes_tf");
            _secondsText = componentRootNode.FindById<AbstractTextRendererNode>("seconds_tf");
            // The countdown is tied to the root node's FramePulse, and the handlers are attached
            // right away, so the first update after Start already reaches the texts.
            _countdown = new Countdown(componentRootNode.FramePulse);
            _countdown.Updated += OnTimerUpdated;
            _countdown.Stopped += OnTimerStopped;
        }

        public void SetStartTime(long startTime)
        {
            var date = startTime.ToDateTime();
            _countdown.Start(date);
        }

        private void OnTimerStopped(TimeSpan obj)
        {
            _timerStates.ToState("expired");
        }

        private void OnTimerUpdated(TimeSpan obj)
        {
            // Any whole day left selects "dhm" and otherwise "hms": 1 day 3 hours gives "dhm",
            // 23:59:59 gives "hms". All four texts are written in both cases.
            _timerStates.ToState(obj.Days > 0 ? "dhm" : "hms");
            // TimeSpan components are used, so Hours runs 0–23 and Minutes and Seconds run 0–59
            // next to the day count.
            _daysText.SetText(obj.Days.ToString());
            _hoursText.SetText(obj.Hours.ToString());
            _minutesText.SetText(obj.Minutes.ToString());
            _secondsText.SetText(obj.Seconds.ToString());
        }

        public void Dispose()
        {
            // The handlers are detached before disposal, so no further callbacks reach this
            // component's nodes.
            _countdown.Updated -= OnTimerUpdated;
            _countdown.Stopped -= OnTimerStopped;
            _countdown.Dispose();
        }
    }
}
