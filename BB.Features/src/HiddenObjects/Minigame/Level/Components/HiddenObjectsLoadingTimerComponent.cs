/*
 * Shows the countdown overlay before the round. Start opens it with the first value. Each
 * SetTimeLeft plays the tick sound and redraws the number, and Finish hides the overlay.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;


namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    internal class HiddenObjectsLoadingTimerComponent : IHiddenObjectsTimerComponent
    {
        private readonly IControlComponentHolder   _overlayStates;
        private readonly IControlComponentHolder   _countdownSoundStates;
        private readonly AbstractTextRendererNode  _countdownTextNode;

        public HiddenObjectsLoadingTimerComponent(AbstractNode rootNode)
        {
            _overlayStates       = rootNode.FindByIdAndVerify<IControlComponentHolder>("start_game_countdown");
            _countdownSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("countdown");
            _countdownTextNode   = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_countdown");
        }
        
        public void Start(TimeSpan timeLeft)
        {
            _overlayStates.ToState("show");
            SetupText(timeLeft);
        }

        public void SetTimeLeft(TimeSpan timeLeft)
        {
            // The sound state plays only on updates, not on Start, so the first value appears
            // silently.
            _countdownSoundStates.ToState("play");
            SetupText(timeLeft);
        }

        public void Finish(TimeSpan timeLeft)
        {
            _overlayStates.ToState("hide");
        }

        private void SetupText(TimeSpan timeLeft)
        {
            // Shows whole seconds with "N0" formatting, so 2.6 seconds shows as "3", and values of
            // a thousand or more get group separators.
            _countdownTextNode.SetText(timeLeft.TotalSeconds.ToString("N0"));
        }
    }
}
