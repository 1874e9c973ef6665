/*
 * Widget view with a show action for the animator and a countdown timer. The widget's "show" state
 * is exposed as an action for someone else to play, while the timer is filled and shown directly
 * by ShowTimer.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Views
{
    internal class DailyCreditsWidgetView : ContentView, IDailyCreditsWidgetView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _widgetStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _timerTextNode;

        public DailyCreditsWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _widgetStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("widget_states");
            _timerStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("timer_states");
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
        }

        /// <summary>
        /// Returns an action rather than switching state, so the animator decides when to play it
        /// and can wait for it.
        /// </summary>
        public Monosyne.Actions.AbstractAction GetShowAction() => _widgetStates.GetActionToChangeStateAndWait("show");

        public void ShowTimer(System.TimeSpan expirationTime)
        {
            // The text is written once per call; nothing here refreshes the countdown afterwards.
            _timerTextNode.SetText(expirationTime.ToWeeklyCountdown());
            _timerStates.ToState("show");
        }
    }
}
