/*
 * Shows the round's remaining time and the timer's visual state. Start, SetTimeLeft and
 * UpdateWithHighlighting only rewrite the text through SetupTimer. TurnLastSeconds and Finish
 * change the state.
 */
using System;
using BB.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    internal class HiddenObjectsRoundTimerComponent : IHiddenObjectsRoundTimerComponent
    {
        private readonly IControlComponentHolder  _timerStates;
        private readonly AbstractTextRendererNode _timeLeftTextNode;

        public HiddenObjectsRoundTimerComponent(AbstractNode rootNode)
        {
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer");
            _timeLeftTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
        }

        public void Start(TimeSpan timeLeft)
        {
            SetupTimer(timeLeft);
        }

        public void SetTimeLeft(TimeSpan timeLeft)
        {
            SetupTimer(timeLeft);
        }

        public void Finish(TimeSpan timeLeft)
        {
            SetupTimer(timeLeft);
            // A positive remainder selects "static". Zero, or a negative value left after
            // penalties, selects "finish".
            _timerStates.ToState(timeLeft > TimeSpan.Zero ? "static" : "finish");
        }

        /// <summary>
        /// Public, so the full round length can be shown before any countdown starts. The text
        /// format comes from ToCountdown.
        /// </summary>
        public void SetupTimer(TimeSpan timeLeft)
        {
            _timeLeftTextNode.SetText(timeLeft.ToCountdown());
        }

        public void TurnLastSeconds()
        {
            _timerStates.ToState("last_seconds");
        }

        public void UpdateWithHighlighting(TimeSpan timeLeft)
        {
            SetupTimer(timeLeft);
        }
    }
}
