/*
 * Wraps the wheel's spin button, whose "spin_container" states show, hide or stub it, and a
 * "btn_progress" bar used as a countdown. WaitAsync fills the bar over a given time on the frame
 * pulse and then clears it.
 */
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.MiniGame.Timer;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameWheelButtonWithTimerComponent 
        : IThanksgivingMiniGameWheelButtonWithTimerComponent
    {
        private readonly IControlComponentHolder _spinButtonStates;
        private readonly ProgressBarNode _timerProgress;

        public ThanksgivingMiniGameWheelButtonWithTimerComponent(
            AbstractNode rootNode)
        {
            _spinButtonStates = rootNode.FindById<IControlComponentHolder>("spin_container");
            _timerProgress = rootNode.FindById<ProgressBarNode>("btn_progress");
            Button = rootNode.FindById<AbstractButtonNode>("spin_btn");
        }

        public AbstractButtonNode Button { get; }

        public Task ShowButtonAsync()
        {
            return _spinButtonStates.ToStateAsync("show");
        }

        public Task HideButtonAsync()
        {
            return _spinButtonStates.ToStateAsync("hide");
        }

        /// <summary>
        /// Applies "static" first and then "stub", so "stub" is the state the holder ends in.
        /// </summary>
        public void SetButtonStubView()
        {
            _spinButtonStates.ToState("static");
            _spinButtonStates.ToState("stub");
        }

        /// <summary>
        /// Only the Disabled flag is changed; the visual states of "spin_container" are left
        /// unchanged.
        /// </summary>
        public void DisableButton()
        {
            Button.Disabled = true;
        }

        public void EnableButton()
        {
            Button.Disabled = false;
        }

        /// <summary>
        /// Runs the progress timer for timeMs on the given frame pulse; the bar is reset to 0 only
        /// after the action finishes, so the next wait starts from an empty bar.
        /// </summary>
        public async Task WaitAsync(int timeMs, IFramePulse framePulse, CancellationToken token)
        {
            await new ProgressTimerAction(timeMs, _timerProgress, null).StartActionAsync(framePulse, token);
            _timerProgress.Numeric.Value = 0;
        }
    }
}
