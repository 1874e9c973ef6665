/*
 * Runs a timed tutorial bubble: it shows a state, waits for either an OK-button click or a
 * timeout, then plays the hide state and returns to default. A single Flow chains these steps in
 * order, on the button, a state holder and the holder's frame pulse. The player name text can be
 * set at any time, separately from the tutorial flow.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailTutorialComponent : IStoryTrailTutorialComponent
    {
        private readonly IControlComponentHolder _tutorialScenarioStates;
        
        private readonly AbstractTextRendererNode _playerName;

        private readonly AbstractButtonNode _tutorialOkButton;
        
        private readonly IFramePulse _framePulse;

        public StoryTrailTutorialComponent(
            IControlComponentHolder tutorialScenario,
            AbstractTextRendererNode playerNameTextField,
            AbstractButtonNode tutorialOkButton)
        {
            _tutorialScenarioStates = tutorialScenario;
            _playerName = playerNameTextField;
            _tutorialOkButton = tutorialOkButton;
            // The frame pulse is taken from the state holder so the timeout is measured on the
            // same frame clock that drives the tutorial animations.
            _framePulse = _tutorialScenarioStates.FramePulse;
        }

        public void SetPlayerName(string playerName) => _playerName.SetText(playerName);

        public Task ShowTutorialAsync(int tutorialBubbleDurationMs, CancellationToken token)
        {
            // The click wait is created before the flow is built and sits outside it, so the wait
            // on the button exists before the "show_tutorial" state is entered; the cancellation
            // token is passed through so the click wait can end with the flow.
            var waitForNextButtonClickedTask = TaskUtils.FromEventSafe(
                action => _tutorialOkButton.Clicked += action,
                action => _tutorialOkButton.Clicked -= action,
                token);

            // Steps run in sequence: with tutorialBubbleDurationMs = 3000 the bubble hides after 3
            // s unless OK is clicked first, since Task.WhenAny finishes on whichever task ends
            // first; the hide transition is awaited before switching to "default".
            return new Flow(token, "ShowTutorial")
                .WithVoid(() => _tutorialScenarioStates.ToState("show_tutorial"))
                .WithTask(() => Task.WhenAny(
                    waitForNextButtonClickedTask,
                    MonosyneTimer.WaitSafeAsync(tutorialBubbleDurationMs, _framePulse, token)))
                .WithTask(() => _tutorialScenarioStates.ToStateAsync("hide_tutorial", token))
                .WithVoid(() => _tutorialScenarioStates.ToState("default"))
                .Run();
        }
    }
}
