/*
 * Shows the boost timer. The text shows the remaining time in short form, and the timer's state
 * follows the boost flag.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    using System;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Utils;

    internal class WomenSoccerBoostTimerComponent : IWomenSoccerBoostTimerComponent
    {
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _timerStates;

        public WomenSoccerBoostTimerComponent(AbstractNode rootNode)
        {
            _timerStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("timer");
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_txt");
            // The text is set to zero at once, so the label is not blank before the first SetTime.
            _timerTextNode.SetText(TimeSpan.Zero.ToShortDescriptionString());
        }

        public void SetTime(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(timeSpan.ToShortDescriptionString());
        }

        public void SetBoostState(bool isBoostActive)
        {
            // An active boost selects "show"; an inactive one selects "default".
            _timerStates.ToState(isBoostActive ? "show" : "default");
        }

        public void SetExpireState()
        {
        }

        public void SetActivateState()
        {
        }

        public void SetExpiredState()
        {
        }

        public void SetActivatedState()
        {
        }
    }
}
