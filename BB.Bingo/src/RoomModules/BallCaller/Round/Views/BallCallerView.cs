/*
 * Renders the ball caller: a horizontal slider of recent balls plus a numbered history grid that
 * is shown or hidden through state transitions. Adding a ball minimizes the previous newest ball,
 * shifts every older ball one slot along x together, trims the oldest balls past the configured
 * maximum and then makes the new ball appear. Trimmed balls are handed back through BallRemoved
 * rather than disposed, while balls still in the slider are disposed with the view. PlainBallView
 * is the pooled ball widget whose position and state are reset between uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Bingo.RoomModules.BallCaller.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using NodeUtils = BB.MonosyneExt.Utils.NodeUtils;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;

namespace BB.Bingo.RoomModules.BallCaller.Round.Views
{
    internal class BallCallerView : UiControl, IBallCallerView
    {
        /// <summary>
        /// Read once from config in the constructor, so the module config must be loaded before
        /// this view is built.
        /// </summary>
        private readonly int _maxBallsAmountInSlider;
        private readonly ContainerNode _ballSpacing;
        private readonly ContainerNode _ballSize;
        private readonly ContainerNode _ballsPlaceholder;
        private readonly AbstractButtonNode _historyExpandButton;
        private readonly IControlComponentHolder _callerStates;
        private readonly IControlComponentHolder _historyStates;
        private readonly IControlComponentHolder[] _historyDaubers;
        private readonly IFramePulse _framePulse;

        /// <summary>
        /// Balls currently in the slider, oldest at the head and including the newest ball.
        /// </summary>
        private readonly Queue<IPlainBallView> _ballsQueue = new Queue<IPlainBallView>();

        /// <summary>
        /// The newest ball from the previous add, minimized when the next one arrives.
        /// </summary>
        private IPlainBallView _previousBall;

        public event Action HistoryButtonClicked = delegate { };

        public event Action<IPlainBallView> BallRemoved = delegate { };

        public BallCallerView(ContainerNode rootNode, IHierarchicContentManager contentManager, IBallCallerInfoProvider ballCallerInfoProvider)
            : base(rootNode, contentManager)
        {
            _maxBallsAmountInSlider = ballCallerInfoProvider.Config.MaxBallsAmountInSlider;
            _ballSize = rootNode.FindByIdAndVerify<ContainerNode>("ball_size");
            _ballSpacing = rootNode.FindByIdAndVerify<ContainerNode>("ball_spacing");
            ContainerNode ballSliderContainer = rootNode.FindByIdAndVerify<ContainerNode>("ball_slider_container");
            _ballsPlaceholder = ballSliderContainer.FindByIdAndVerify<ContainerNode>("balls_placeholder");
            _ballsPlaceholder = ballSliderContainer.FindByIdAndVerify<ContainerNode>("balls_placeholder");
            _callerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ball_slider_states");
            _historyStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("daub_history");
            _framePulse = _historyStates.FramePulse;

            ControlNode daubHistory = rootNode.FindByIdAndVerify<ControlNode>("daub_history");
            // Daubers are found as ball_1, ball_2 and onward, so array index n - 1 holds ball
            // number n.
            _historyDaubers = daubHistory.FindByIndexFormat<IControlComponentHolder>("ball_{0}", 1).ToArray();

            _historyExpandButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("history_btn");
            _historyExpandButton.Clicked += () => HistoryButtonClicked();
            daubHistory.FindByIdAndVerify<AbstractButtonNode>("history_btn").Clicked += () => HistoryButtonClicked();
        }

        public ContainerNode ItemPlaceholder => _rootNode.FindByIdAndVerify<ContainerNode>("item_container");

        public async Task AddBallAsync(IBallView ballView, int durationMs, CancellationToken token)
        {
            // The snapshot is taken before enqueueing so only balls already present are shifted,
            // not the new one.
            List<IPlainBallView> previousBalls = new List<IPlainBallView>(_ballsQueue);
            // Callers must pass an IPlainBallView; any other IBallView throws InvalidCastException
            // here.
            IPlainBallView plainBall = (IPlainBallView) ballView;
            _ballsQueue.Enqueue(plainBall);

            if (_previousBall != null)
            {
                await _previousBall.MinimizeAsync();

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            await SwipeBallsAsync(previousBalls, durationMs, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // Trimming runs after the shift so the oldest ball slides before it leaves; with a
            // maximum of 5, the sixth add removes the first ball.
            RemoveExtraBalls();
            _previousBall = plainBall;

            // Scaled to fit the ball_size node, the same width the shift step uses, before it is
            // placed.
            plainBall.Scale(_ballSize, StretchMode.Shrink);
            _ballsPlaceholder.AddChild(plainBall);
            plainBall.Show();
        }

        public void SetMode(BallsSliderMode mode)
        {
        }

        public void CutOnBallsCount(int ballsCount)
        {
            // Switches the caller to its short state, in which HideHistoryAsync keeps the history
            // button hidden.
            _callerStates.ToState("short");
        }

        public void ResetToDefault()
        {
            _callerStates.ToState("default");
            _historyStates.ToState("default");
        }

        public void AddBallToHistory(int ballNumber)
        {
            // Ball 1 daubs index 0; a number of zero or above the dauber count throws
            // IndexOutOfRangeException.
            _historyDaubers[ballNumber - 1].ToState("daub");
        }

        public Task ShowHistoryAsync()
        {
            // The expand button stays hidden while history shows; HideHistoryAsync brings it back
            // only in the default caller state.
            _historyExpandButton.Visible = false;
            return _historyStates.ToStateAsync("show");
        }

        public async Task HideHistoryAsync()
        {
            await _historyStates.ToStateAsync("hide");

            if (_callerStates.InState("default"))
            {
                _historyExpandButton.Visible = true;
            }
        }

        protected override void OnDispose()
        {
            // Only balls still in the slider are disposed; trimmed ones were handed off through
            // BallRemoved.
            _ballsQueue.ForEach(b => b.RemoveFromParentSafe(ComponentRemoveMode.Dispose));
            base.OnDispose();
        }

        private Task SwipeBallsAsync(IReadOnlyList<IContentView> balls, int durationMs, CancellationToken token)
        {
            return Task.WhenAll(balls.Select(ball => GetBallShiftActionAsync(ball, durationMs, token)));
        }

        private void RemoveExtraBalls()
        {
            while (_ballsQueue.Count > _maxBallsAmountInSlider)
            {
                IPlainBallView ballView = _ballsQueue.Dequeue();
                _ballsPlaceholder.RemoveChild(ballView);
                BallRemoved(ballView);
            }
        }

        private Task GetBallShiftActionAsync(IContentView ball, int durationMs, CancellationToken token)
        {
            // One slot is the spacing plus the ball width, so an 80-wide ball with 10 spacing
            // moves each ball 90 units.
            int shiftWidth = _ballSpacing.BoundingRect.Width + _ballSize.BoundingRect.Width;

            var action = new ShiftObjectAction(
                ball.Content,
                new Vector2D(shiftWidth, 0f),
                durationMs,
                Vector2D.LinearInterpolation);

            // Runs on the history states' frame pulse and stops through the same token
            // AddBallAsync received.
            return action.StartActionAsync(_framePulse, token);
        }
    }

    internal class PlainBallView : UiControl, IPlainBallView
    {
        private readonly IControlComponentHolder _states;
        private readonly List<BitmapTextNode> _textNodes;

        public PlainBallView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("ball");
            _textNodes = rootNode.FindAllById<BitmapTextNode>("tf_ball_number");
        }

        public void SetNumber(int number)
        {
            // Writes the number into every tf_ball_number text node found in the constructor.
            _textNodes.SetText(number.ToString());
        }

        public void SetInitialState()
        {
            // Shift actions leave the content offset, so the position returns to zero before the
            // view is reused.
            Content.TransformModel.Position = Vector2D.Zero;
            _states.ToState("default");
        }

        public void Show()
        {
            _states.ToState("appear");
        }

        public Task MinimizeAsync()
        {
            return _states.ToStateAsync("small");
        }
    }
}
