/*
 * Feeds called balls into the slider view for one round, one animation at a time. On start it puts
 * its view into the room layout's "ball_slider" slot, subscribes to called and replayed balls, and
 * starts a freeze monitor. Each ball that finishes animating restarts that monitor, and if the
 * monitor fires an error is logged. AddBallToSliderAsync drops repeated numbers, queues the rest
 * and lets a single running loop drain the queue, shortening each animation as the backlog grows.
 * A received reward or stopping the controller ends monitoring; stopping also removes the view
 * from the layout, and disposing destroys it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Bingo.RoomBasis.BallSlider.Common;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.FreezeMonitor;
using BB.Logging;
using XLog;

namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar
{
    internal class BallSliderRoundBarController : ControllerBase
    {
        /// <summary>
        /// Time budget for one slide; it is divided by the queue length when several balls are
        /// waiting.
        /// </summary>
        private const int SliderShiftingDurationMs = 400;
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BallSliderRoundBarController), LogCategory.Bingo);

        private readonly IBallsSliderViewsFactory _ballsSliderViewsFactory;
        private readonly IBingoRoomLayoutView _layout;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBallsSliderViewsFactory _ballViewFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IFreezeMonitor _freezeMonitor;
        private readonly Parameters _parameters;

        private IBallSliderView _ballSliderView;
        /// <summary>
        /// Balls waiting to be animated; the head stays in the queue until its animation finishes,
        /// which is what tells later callers that the draining loop is already running.
        /// </summary>
        private readonly Queue<int> _toSliderBalls = new Queue<int>();
        /// <summary>
        /// Every number seen this round, so a ball that arrives through both BallCalled and
        /// BallReplayed is shown only once.
        /// </summary>
        private readonly List<int> _calledBalls = new List<int>();


        public BallSliderRoundBarController(
            Parameters parameters,
            IBallsSliderViewsFactory ballsSliderViewsFactory,
            IBingoRoomLayoutView layout,
            BingoEventAggregator eventAggregator,
            IFreezeMonitorSettings freezeMonitorSettings,
            IBallsSliderViewsFactory ballViewFactory,
            IFreezeMonitorFactory freezeMonitorFactory,
            IErrorHandler errorHandler)
        {
            _parameters = parameters;
            _ballsSliderViewsFactory = ballsSliderViewsFactory;
            _layout = layout;
            _eventAggregator = eventAggregator;
            _ballViewFactory = ballViewFactory;
            _errorHandler = errorHandler;
            // The monitor interval comes from settings; monitoring runs only from OnStart until a
            // reward arrives or OnStop runs.
            _freezeMonitor = freezeMonitorFactory.Create(new FreezeMonitorParameters(30018, freezeMonitorSettings.IntervalMs));
        }


        #region Overrides of ControllerBase

        protected override void OnInitialize()
        {
            // Registers NullBallSliderView as the slot's default before the real view is created
            // here and set into the slot in OnStart.
            _layout.RegisterView<IBallSliderView, NullBallSliderView>("ball_slider");
            _ballSliderView = _ballsSliderViewsFactory.CreateBallSliderView(_parameters.Mode);
        }

        protected override void OnStart()
        {
            _layout.SetView<IBallSliderView>(_ballSliderView);
            _eventAggregator.Room.BallCalled.SubscribeWithReplay(OnBallCalled);
            _eventAggregator.Room.BallReplayed.SubscribeWithReplay(OnBallReplayed);
            _eventAggregator.Room.RewardReceived.Subscribe(OnRewardReceived);
            _freezeMonitor.FreezeDetected += OnBallsFreezeDetectedHandler;
            _freezeMonitor.StartMonitoring();
        }

        protected override void OnStop()
        {
            StopFreezeMonitor();
            _eventAggregator.Room.BallCalled.Unsubscribe(OnBallCalled);
            _eventAggregator.Room.BallReplayed.Unsubscribe(OnBallReplayed);
            _eventAggregator.Room.RewardReceived.Unsubscribe(OnRewardReceived);
            _layout.RemoveView(_ballSliderView);
        }

        protected override void OnDispose()
        {
            _ballSliderView.Dispose();
            _layout.DeregisterView<IBallSliderView>();
        }

        #endregion

        private void StopFreezeMonitor()
        {
            _freezeMonitor.FreezeDetected -= OnBallsFreezeDetectedHandler;
            _freezeMonitor.StopMonitoring();
        }

        private async void OnBallReplayed(BingoBall ball)
        {
            await AddBallToSliderAsync(ball.Number);
        }

        private async void OnBallCalled(BingoBall ball)
        {
            await AddBallToSliderAsync(ball.Number);
        }

        private void OnRewardReceived(BBRewardSummaryDataModel model)
        {
            // Stops monitoring once a reward arrives, so no freeze error is logged after that
            // point even though no more balls are expected.
            StopFreezeMonitor();
        }

        private static void OnBallsFreezeDetectedHandler()
        {
            Log.Error("Round has been freezed.");
        }

        private async Task AddBallToSliderAsync(int ball)
        {
            if (_calledBalls.Contains(ball))
            {
                return;
            }

            _calledBalls.Add(ball);
            _toSliderBalls.Enqueue(ball);
            // A count above 1 means an earlier call is already awaiting inside the loop below and
            // will reach this ball, so returning here keeps the animations strictly one after
            // another.
            if (_toSliderBalls.Count > 1)
            {
                return;
            }

            // The loop also ends once the controller is no longer alive, and StopToken is handed
            // to the view so a stop can cut the current animation short.
            while (_toSliderBalls.Count > 0 && IsControllerAlive)
            {
                // Integer division of 400 ms: one waiting ball gets 400 ms, three get 133 ms each,
                // five get 80 ms each.
                var duration = SliderShiftingDurationMs / _toSliderBalls.Count;
                // Peeks with First instead of dequeuing, so the count stays at least 1 during the
                // await.
                var ballView = _ballViewFactory.CreateBallView(_toSliderBalls.First());
                await _ballSliderView.AddBallAsync(ballView, duration, StopToken);

                var addedBall = _toSliderBalls.Dequeue();
                _freezeMonitor.RestartMonitoring();
                Log.Info($"Ball {addedBall} has been added to slider.");
            }
        }

        public class Parameters
        {
            public readonly BallsSliderMode Mode;

            public Parameters(BallsSliderMode mode)
            {
                Mode = mode;
            }
        }
    }
}
