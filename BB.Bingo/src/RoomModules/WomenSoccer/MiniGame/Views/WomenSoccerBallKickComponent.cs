/*
 * Runs the kick panel of the mini-game. It finds the arrow, counter, tooltip and timer nodes under
 * the root node and moves them through named states for the appear, ready-to-kick and hide
 * sequences. A ball view must be assigned through BallView before the appear and ready animations
 * run, because both call it without a null check. The _tooltipShown flag links the two animations:
 * the tooltip shown on appear is hidden when the kick gets ready. WaitAsync counts the kick time
 * down in whole seconds and updates the timer text and progress bar each second.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Assets;
    using BB.Bingo.Common.MiniGame.Timer;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using MonosyneExt.Utils;
    using Monosyne;
    using MonosyneExt;
    using Utils;

    internal class WomenSoccerBallKickComponent : IWomenSoccerBallKickComponent
    {
        private readonly ContainerNode _ballPlaceholder;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _arrowStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _counterStates;
        private readonly AbstractTextRendererNode _counterText;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tooltipStates;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _timerText;
        private readonly ProgressBarNode _timerProgress;

        private IWomenSoccerBallView _ballView;
        private Vector2D _initialBallPosition;

        /// <summary>
        /// Set only when PlayAppearingAnimationAsync shows the tooltip, so
        /// ShowReadyToKickAnimationAsync plays the hide transition only then; ShowTooltip and
        /// HideTooltip do not touch it.
        /// </summary>
        private bool _tooltipShown;

        public WomenSoccerBallKickComponent(AbstractNode rootNode)
        {
            ArrowProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("arrow_container");
            KickButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_kick");
            // The button starts disabled and stays so until EnableKickButton is called.
            KickButton.Disabled = true;

            _ballPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ball_ph");
            _arrowStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("arrow");
            _counterStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("counter");
            _tooltipStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("tooltip");
            _counterText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("counter_txt");

            _timerStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("timer_states");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_txt");
            _timerProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("timer");

            var kickCounterView = rootNode.FindByIdAndVerify<ContainerNode>("counter");
            // The scene event "onChangeCounterRequired" on the counter node is forwarded as
            // HideCounterRequired.
            kickCounterView.AddEventHandler("onChangeCounterRequired", _ => HideCounterRequired?.Invoke());

            // The timer states' frame clock is exposed so callers can pass it to WaitAsync and
            // tick in step with these animations.
            FramePulse = _timerStates.FramePulse;
        }

        /// <summary>
        /// Starts as an empty delegate, so raising the event needs no subscribers.
        /// </summary>
        public event Action HideCounterRequired  = () => { };

        public AbstractButtonNode KickButton { get; }

        public ProgressBarNode ArrowProgressBar { get; }

        public IFramePulse FramePulse { get; }

        public IWomenSoccerBallView BallView
        {
            get => _ballView;
            set
            {
                _ballView = value;
                // The view is added to the placeholder, and its position at that moment is stored
                // for SetBallToInitialPosition to restore.
                _ballPlaceholder.AddChild(_ballView);
                _initialBallPosition = _ballView.Content.TransformModel.Position;
            }
        }

        public void SetKicksCount(int count)
        {
            _counterText.SetText($"x{count}");
        }

        public Task PlayAppearingAnimationAsync(int kickTimeLimitS, bool isBoostActive, bool showTooltip, CancellationToken token)
        {
            // The text shows the full limit in seconds and the progress starts at 0; WaitAsync
            // then counts both.
            _timerText.SetText(kickTimeLimitS.ToString());
            _timerProgress.Numeric.Value = 0;

            _ballView.Show(isBoostActive);

            // The counter and timer transitions start but are not awaited, so the returned task
            // ends when the arrow's "show" ends.
            _counterStates.ToStateAsync("show");
            _timerStates.ToStateAsync("show");

            if (showTooltip)
            {
                _tooltipShown = true;
                _tooltipStates.ToState("show");
            }

            return _arrowStates.ToStateAsync("show");
        }

        public async Task ShowReadyToKickAnimationAsync(CancellationToken token)
        {
            _counterStates.ToState("hide");

            // The flag is cleared at once, so a second call does not hide the tooltip again.
            var hideTooltipTask = _tooltipShown ? _tooltipStates.ToStateAsync("hide") : Task.CompletedTask;
            _tooltipShown = false;

            await Task.WhenAll(
                hideTooltipTask,
                _arrowStates.ToStateAsync("ready"),
                _timerStates.ToStateAsync("hide"));

            // On cancellation the ball is not set ready and the arrow stays in its "ready" state.
            if (!token.IsCancellationRequested)
            {
                _ballView.SetReadyToKickState();
                await _arrowStates.ToStateAsync("hide");
            }
        }

        public void SetBallToInitialPosition()
        {
            if (_ballView != null)
                _ballView.Content.TransformModel.Position = _initialBallPosition;
        }

        public void EnableKickButton()
        {
            KickButton.Disabled = false;
        }

        public void DisableKickButton()
        {
            KickButton.Disabled = true;
        }

        public void ShowTooltip()
        {
            _tooltipStates.ToState("show");
        }

        public void HideTooltip()
        {
            _tooltipStates.ToState("hide");
        }

        public async Task WaitAsync(int timeMs, IFramePulse framePulse, CancellationToken token)
        {
            // Time is truncated to whole seconds: 4500 ms gives 4 intervals, and anything under
            // 1000 ms gives 0, so the loop never runs.
            var intervalsTotalCount = (int) (timeMs / 1000f);
            _timerProgress.Numeric.SetValues(0, 0, intervalsTotalCount);
            var intervalsLeft = intervalsTotalCount;

            while (intervalsLeft > 0)
            {
                // Each pass waits one second. For example, 3000 ms shows the text 2, 1, 0 while
                // the progress value goes 1, 2, 3.
                await MonosyneTimer.WaitSafeAsync(1000, framePulse, token);
                // Cancellation returns before the text or progress changes for that second.
                if (token.IsCancellationRequested)
                    return;

                intervalsLeft--;
                _timerText.SetText(intervalsLeft.ToString());
                _timerProgress.Numeric.Value = intervalsTotalCount - intervalsLeft;
            }
        }
    }
}
