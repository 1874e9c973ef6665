/*
 * Shows a countdown inside a node subtree. The constructor finds the "timer" state holder and the
 * "tf_time" text node. OnStarted and OnEnded switch the holder to its "timer" and "expired"
 * states, and OnUpdated writes the remaining time through a formatter. The root node's frame pulse
 * is exposed for the code that drives the updates.
 */
namespace BB.Features.Views.Components
{
    using System;
    using BB.Features.Utils;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    public class CountdownComponent : ICountdownComponent
    {
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly Func<TimeSpan, string> _timerTextFormatter;

        public CountdownComponent(ContainerNode rootNode, Func<TimeSpan, string> timerTextFormatter = null)
        {
            // Each lookup goes through VerifyElementNotNull with the id it searched for.
            TimerStates = rootNode.FindById<IControlComponentHolder>("timer").VerifyElementNotNull("timer");
            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time").VerifyElementNotNull("tf_time");
            // Without a formatter, TimeFormatter.ToMajorAndMinorDescriptionString turns the
            // TimeSpan into text.
            _timerTextFormatter = timerTextFormatter ?? TimeFormatter.ToMajorAndMinorDescriptionString;

            FramePulse = rootNode.GetFramePulse();
        }

        protected IControlComponentHolder TimerStates { get; }
        public IFramePulse FramePulse { get; }

        public void OnStarted()
        {
            TimerStates.ToState("timer");
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(_timerTextFormatter(timeSpan));
        }

        /// <summary>
        /// This is virtual, unlike OnStarted and OnUpdated, so subclasses can change what happens
        /// when the countdown ends.
        /// </summary>
        public virtual void OnEnded()
        {
            TimerStates.ToState("expired");
        }
    }
}
