/*
 * Displays a countdown. SetStartTime converts a numeric time into a DateTime target, starts a
 * Countdown driven by the frame pulse, renders once immediately, and then renders on each Updated
 * event. When the Countdown stops, the view switches to "expired" and detaches both handlers.
 */
using System;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    public class TimerViewComponent : ITimerViewComponent
    {
        private readonly AbstractTextRendererNode _daysText;
        private readonly AbstractTextRendererNode _hoursText;
        private readonly AbstractTextRendererNode _minutesText;
        private readonly AbstractTextRendererNode _secondsText;
        private readonly ControlNode _timerStates;

        private Countdown _countdown;

        public TimerViewComponent(ControlNode componentRootNode)
        {
            _timerStates = componentRootNode;
            _daysText = componentRootNode.FindById<AbstractTextRendererNode>("days_tf");
            _hoursText = componentRootNode.FindById<AbstractTextRendererNode>("hours_tf");
            _minutesText = componentRootNode.FindById<AbstractTextRendererNode>("minutes_tf");
            _secondsText = componentRootNode.FindById<AbstractTextRendererNode>("seconds_tf");
        }

        public void SetStartTime(int startTime, IFramePulse framePulse)
        {
            _countdown = new Countdown(framePulse, 1000, 1000);
            // Despite its name, startTime is the moment the countdown runs towards; the remaining
            // time is measured against it.
            var endTime = ((long)startTime).ToDateTime();
            _countdown.Start(endTime);
            // Rendering once here fills the texts before the first Updated tick arrives, using the
            // difference between the target and Time.Now.
            OnTimerUpdated(endTime.Subtract(Time.Now));
            _countdown.Updated += OnTimerUpdated;
            _countdown.Stopped += OnTimerStopped;
        }
        private void OnTimerStopped(TimeSpan obj)
        {
            _timerStates.ToState("expired");

            // Detaching here means no later Updated event can overwrite the "expired" state.
            _countdown.Updated -= OnTimerUpdated;
            _countdown.Stopped -= OnTimerStopped;
        }

        private void OnTimerUpdated(TimeSpan obj)
        {
            // For example, 1 day 3 hours remaining selects "dhm", while 23 hours selects "hms".
            // All four texts are written in either case.
            _timerStates.ToState(obj.Days > 0 ? "dhm" : "hms");
            _daysText.SetText(obj.Days.ToString());
            _hoursText.SetText(obj.Hours.ToString());
            _minutesText.SetText(obj.Minutes.ToString());
            _secondsText.SetText(obj.Seconds.ToString());
        }
    }
}
