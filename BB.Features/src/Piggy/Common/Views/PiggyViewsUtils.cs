/*
 * Shows a countdown inside a named container of scene content, or hides that container. Time is
 * formatted with one shared piggy timer format.
 */
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Piggy.Common.Views
{
    public static class PiggyViewsUtils
    {
        /// <summary>
        /// Uses the default second, minute, hour and day descriptions, numbers padded to two digits
        /// with {0:00}, and a single space between parts.
        /// </summary>
        public static readonly TimeFormatter.Settings PiggyTimerFormat = new TimeFormatter.Settings(
            TimeFormatter.TimeUnitDescription.SecondsDefault,
            TimeFormatter.TimeUnitDescription.MinutesDefault,
            TimeFormatter.TimeUnitDescription.HoursDefault,
            TimeFormatter.TimeUnitDescription.DaysDefault,
            "{0:00}",
            " ",
            true);

        /// <summary>
        /// Needs the named container, a "countdown" child inside it and a "timer" text node inside
        /// that. If any is missing, no state changes and timer is null. The handlers are attached
        /// before Start, so updates reach the text from the first tick. Expiry moves the countdown
        /// node to "ended".
        /// </summary>
        public static bool TryCreateTimer(ContainerNode content, DateTime zeroTime, string containerName, out Countdown timer)
        {
            var cont = content.FindById<ControlNode>(containerName);
            var countdown = cont?.FindById<ControlNode>("countdown");
            var text = countdown?.FindById<AbstractTextRendererNode>("timer");
            if (cont != null && countdown != null && text != null)
            {
                cont.ToState("show");
                timer = new Countdown(countdown.FramePulse, 1000, 1000);
                countdown.AddOwnership(timer);
                countdown.ToState("active");
                timer.Updated += s => text.ChangeText(ToPiggyCountdown(s));
                timer.Stopped += s => countdown.ToState("ended");
                timer.Start(zeroTime);
                return true;
            }
            timer = null;
            return false;
        }

        public static bool TryDisableTimer(ContainerNode content, string containerName)
        {
            var cont = content.FindById<ControlNode>(containerName);
            if (cont != null)
            {
                cont.ToState("hide");
                return true;
            }
            return false;
        }

        internal static string ToPiggyCountdown(TimeSpan timeSpan)
        {
            // Renders the major and minor time units, for example days and hours, with
            // PiggyTimerFormat.
            return timeSpan.ToMajorAndMinorDescriptionString(PiggyTimerFormat);
        }
    }
}
