/*
 * Drives the pyramid start button and its countdown bar, all looked up by id under a root node.
 * ShowAsync empties the progress bar and switches the holder to its "show" state, and HideAsync
 * switches it to "hide". As a mini-game timer, WaitAsync enables the tap button and runs the
 * countdown on the bar.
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

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    public class PyramidButtonWithTimerComponent : IPyramidButtonWithTimerComponent, IMiniGameTimer
    {
        private readonly IControlComponentHolder _playButtonComponentHolder;
        private readonly AbstractButtonNode _button;
        private readonly ProgressBarNode _timerProgress;

        public PyramidButtonWithTimerComponent(ContainerNode rootNode)
        {
            _playButtonComponentHolder = rootNode.FindById<IControlComponentHolder>("play_btn");
            _button = rootNode.FindById<AbstractButtonNode>("btn_tap");
            _timerProgress = rootNode.FindById<ProgressBarNode>("btn_progress");
        }
        
        public AbstractButtonNode Button => _button;

        public Task ShowAsync()
        {
            _timerProgress.Numeric.Value = 0;
            return _playButtonComponentHolder.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _playButtonComponentHolder.ToStateAsync("hide");
        }

        /// <summary>
        /// The button is re-enabled on every wait. The returned task completes when the progress
        /// timer action over timeMs ends or when the token cancels it.
        /// </summary>
        public Task WaitAsync(int timeMs, IFramePulse framePulse, CancellationToken token)
        {
            _button.Disabled = false;
            return new ProgressTimerAction(timeMs, _timerProgress)
                .StartActionAsync(framePulse, token);
        }
    }
}
