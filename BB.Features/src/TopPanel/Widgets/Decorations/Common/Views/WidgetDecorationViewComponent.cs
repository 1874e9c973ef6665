/*
 * Wraps a widget's decoration subtree. The constructor looks up the background and timer state
 * holders, the timer text node and the badge placeholder by id once. Afterwards it exposes small
 * calls that switch states or set the countdown text. The carousel uses it as its view, and the
 * placeholder's frame pulse drives the carousel's repeating actions.
 */
using System;
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;


namespace BB.Features.TopPanel.Widgets.Decorations.Common.Views
{
    public class WidgetDecorationViewComponent : IWidgetDecorationViewComponent, IDecorationTimerView
    {
        public ContainerNode     DecorationPlaceHolder { get; }
        public IFramePulse TimerFramePulse       { get; }
        
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IControlComponentHolder  _backgroundStates;
        private readonly IControlComponentHolder  _timerBackgroundStates;

        /// <summary>
        /// Each of the ids "background_states", "timer_states", "tf_timer" and "badge_ph" must be
        /// present in the node tree passed in.
        /// </summary>
        public WidgetDecorationViewComponent(ContainerNode rootNode)
        {
            _backgroundStates       = rootNode.FindByIdAndVerify<IControlComponentHolder>("background_states");
            _timerBackgroundStates  = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_states");
            _timerTextNode          = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            
            DecorationPlaceHolder   = rootNode.FindByIdAndVerify<ContainerNode>("badge_ph");
            // Taken from the placeholder, so actions started with it run on that node's frame
            // pulse.
            TimerFramePulse   = DecorationPlaceHolder.GetFramePulse();
        }

        public void SetDefaultBackground()
        {
            _backgroundStates.ToState("default");
        }
        
        /// <summary>
        /// The state name comes straight from decoration data, for example "sale", and is passed
        /// through unchanged.
        /// </summary>
        public void SetBackground(string state)
        {
            _backgroundStates.ToState(state);
        }

        public void ShowTimer()
        {
            _timerBackgroundStates.ToState("on");
        }

        public void HideTimer()
        {
            _timerBackgroundStates.ToState("off");
        }

        /// <summary>
        /// Formats with TimeFormatter.ToCountdown on each call; the caller decides how often to
        /// refresh.
        /// </summary>
        public void UpdateTimer(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(TimeFormatter.ToCountdown(timeSpan));
        }
    }
}
