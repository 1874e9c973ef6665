/*
 * Wraps the spin button, its show and hide states, and its timer progress bar. ShowAsync resets
 * the bar and shows the button. WaitAsync enables the button and fills the bar over the given
 * time, and Hide disables the button and hides it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.MiniGame.Timer;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    /// <summary>
    /// The spin button with its auto-spin timer bar (as Pyramid's play button).
    /// </summary>
    internal class LightningButtonWithTimerComponent : ILightningButtonWithTimerComponent
    {
        private readonly IControlComponentHolder _buttonStates;
        private readonly ProgressBarNode _timerProgress;

        public LightningButtonWithTimerComponent(ContainerNode rootNode)
        {
            _buttonStates = rootNode.FindById<IControlComponentHolder>("spin_btn");
            Button = rootNode.FindById<AbstractButtonNode>("btn_tap");
            _timerProgress = rootNode.FindById<ProgressBarNode>("btn_progress");
        }

        public AbstractButtonNode Button { get; }

        public Task ShowAsync()
        {
            // The bar is reset before showing, so each wait starts from empty.
            _timerProgress.Numeric.Value = 0;
            return _buttonStates.ToStateAsync("show");
        }

        public void Hide()
        {
            // The button is disabled first, so it cannot be clicked while the hide state plays.
            Button.Disabled = true;
            _buttonStates.ToState("hide");
        }

        public Task WaitAsync(int timeMs, IFramePulse framePulse, CancellationToken token)
        {
            // The button stays enabled only from the start of the wait. The returned task ends
            // when the timer action completes or the token cancels it.
            Button.Disabled = false;
            return new ProgressTimerAction(timeMs, _timerProgress).StartActionAsync(framePulse, token);
        }
    }
}
