/*
 * Drives the ball caller during one round: it creates the caller view in the layout slot, turns
 * each called or replayed ball number into a pooled ball view that is animated into the slider,
 * marks the number in the history grid and toggles the history panel. Incoming numbers are
 * de-duplicated and queued, and a single async loop drains the queue so only one ball animates at
 * a time. Balls pushed out of the slider come back through the view's BallRemoved event and return
 * to the pool. A freeze monitor is restarted after each shown ball and stopped when the round
 * summary starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Pools;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Bingo.RoomModules.BallCaller.Common;
using BB.Bingo.RoomModules.BallCaller.Round.Views;
using BB.Controllers;
using BB.Features.FreezeMonitor;
using BB.Logging;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.RoomModules.BallCaller.Round
{
    internal class BallCallerRoundController : ControllerBase
    {
        /// <summary>
        /// Total time budget for one slider shift; it is divided by the queue length so a backlog
        /// animates faster.
        /// </summary>
        private const int CallerShiftingDurationMs = 400;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BallCallerRoundController), LogCategory.Bingo);

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBallCallerViewsFactory _ballCallerViewsFactory;
        private readonly IBallCallerInfoProvider _ballCallerInfoProvider;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IFreezeMonitor _freezeMonitor;

        /// <summary>
        /// Every number seen this round, used to drop repeats across the called and replayed
        /// streams.
        /// </summary>
        private readonly List<int> _receivedBalls = new List<int>();
        /// <summary>
        /// Numbers waiting to be shown; the head stays queued while its own animation runs.
        /// </summary>
        private readonly Queue<int> _ballCallerBalls = new Queue<int>();
        private readonly ContainerNode _ballCallerPlaceholder;
        private readonly int _initialHistoryDrawOrder;
        private readonly ObjectPoolAsync<IPlainBallView> _ballViewsPool;

        private IBallCallerView _ballCallerView;
        private GameTimer _autoCloseTableTimer;
        private bool _historyExpanded;
        private bool _historyAnimationInProgress;

        public BallCallerRoundController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBallCallerViewsFactory ballCallerViewsFactory,
            IBallCallerInfoProvider ballCallerInfoProvider,
            BingoEventAggregator eventAggregator,
            IFreezeMonitorSettings freezeMonitorSettings,
            IFreezeMonitorFactory freezeMonitorFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _ballCallerViewsFactory = ballCallerViewsFactory;
            _ballCallerInfoProvider = ballCallerInfoProvider;
            _eventAggregator = eventAggregator;
            _freezeMonitor = freezeMonitorFactory.Create(new FreezeMonitorParameters(30018, freezeMonitorSettings.IntervalMs));
            _ballCallerPlaceholder = _bingoRoomLayoutView.GetNode<ContainerNode>("middle_top_screen");
            // Kept so the placeholder's draw order can be restored after the history panel has
            // raised it.
            _initialHistoryDrawOrder = _ballCallerPlaceholder.DrawOrder;
            _ballViewsPool = new ObjectPoolAsync<IPlainBallView>(ballCallerViewsFactory.CreateBallViewAsync);
        }

        public override bool HasFastInitialization => true;

        private bool IsCallerActive => _ballCallerView != null;

        protected override void OnInitialize()
        {
            // Registers NullBallSliderView for the slot so it holds a view until SetView puts the
            // caller view there; OnDispose deregisters it.
            _bingoRoomLayoutView.RegisterView<IBallSliderView, NullBallSliderView>("middle_top_screen");
        }

        protected override async void OnStart()
        {
            await AddBallCallerAsync();

            // View creation is awaited, so the controller may already be stopping; in that case
            // nothing is subscribed.
            if (!IsCallerActive || !IsControllerAlive)
            {
                return;
            }

            _ballCallerView.HistoryButtonClicked += OnHistoryButtonClicked;
            _ballCallerView.BallRemoved += OnBallRemoved;

            // Created and then stopped at once so the auto-close countdown runs only while history
            // is shown, ticking on the view's frame pulse.
            _autoCloseTableTimer = new GameTimer(_ballCallerInfoProvider.Config.AutoCloseHistoryDelayMs, _ballCallerView.Content.GetFramePulse());
            _autoCloseTableTimer.Stop();
            _autoCloseTableTimer.Elapsed += OnHideTableTimerElapsed;

            // Both ball streams feed ShowBallAsync, whose de-duplication absorbs a number arriving
            // on both.
            _eventAggregator.Room.BallCalled.SubscribeWithReplay(OnBallCalled);
            _eventAggregator.Room.BallReplayed.SubscribeWithReplay(OnBallReplayed);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            StartFreezeMonitor();
        }

        protected override void OnStop()
        {
            if (!IsCallerActive)
            {
                return;
            }

            StopFreezeMonitor();
            _ballCallerView.HistoryButtonClicked -= OnHistoryButtonClicked;
            _ballCallerView.BallRemoved -= OnBallRemoved;
            _autoCloseTableTimer.Elapsed -= OnHideTableTimerElapsed;
            _autoCloseTableTimer.Stop();

            // Restores the placeholder draw order in case the history panel was open when the
            // round ended.
            _ballCallerPlaceholder.DrawOrder = _initialHistoryDrawOrder;
            _eventAggregator.Room.BallCalled.Unsubscribe(OnBallCalled);
            _eventAggregator.Room.BallReplayed.Unsubscribe(OnBallReplayed);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoRoomLayoutView.RemoveView<IBallSliderView>(_ballCallerView);
            _ballCallerView.Dispose();
        }

        protected override void OnDispose()
        {
            _bingoRoomLayoutView.DeregisterView<IBallSliderView>();
            _ballViewsPool.Dispose();
        }

        private async void OnBallCalled(BingoBall bingoBall)
        {
            await ShowBallAsync(bingoBall.Number);
        }

        private async void OnBallReplayed(BingoBall bingoBall)
        {
            await ShowBallAsync(bingoBall.Number);
        }

        private async Task ShowBallAsync(int ball)
        {
            // A repeated number is ignored, so 7 from BallCalled followed by 7 from BallReplayed
            // is shown once.
            if (_receivedBalls.Contains(ball))
            {
                return;
            }

            _receivedBalls.Add(ball);

            _ballCallerBalls.Enqueue(ball);

            // A count above one means a drain loop is already running, because that loop keeps its
            // current ball queued until the animation ends; it will pick this number up.
            if (_ballCallerBalls.Count > 1)
            {
                return;
            }

            await UpdateBallCallerAsync();
        }

        private async Task UpdateBallCallerAsync()
        {
            while (_ballCallerBalls.Count > 0 && IsControllerAlive)
            {
                // With 3 numbers waiting each shift takes 400 / 3 = 133 ms; with one it takes the
                // full 400 ms.
                int shiftDurationMs = CallerShiftingDurationMs / _ballCallerBalls.Count;
                OperationResult<IPlainBallView> createViewOperation = await _ballViewsPool.TakeOneAsync(StopToken);

                // On cancellation or a dead controller, a view that did finish is disposed instead
                // of shown.
                if (createViewOperation.IsCancelled || IsControllerDead)
                {
                    createViewOperation.DisposeIfCompleted();
                    return;
                }

                IPlainBallView ballView = createViewOperation.Result;
                // Peeks rather than dequeues so ShowBallAsync still sees a non-empty queue during
                // the animation.
                ballView.SetNumber(_ballCallerBalls.First());

                await _ballCallerView.AddBallAsync(ballView, shiftDurationMs, StopToken);

                // If the controller died mid-animation the number stays queued and history and
                // monitoring are left untouched.
                if (IsControllerDead)
                {
                    return;
                }

                int lastSummoned = _ballCallerBalls.Dequeue();
                UpdateBallHistory(lastSummoned);
                // Restarting here means monitoring measures the gap since the last ball actually
                // displayed, not the last one received.
                _freezeMonitor.RestartMonitoring();
                Log.Info($"Ball {lastSummoned} has been added to slider.");
            }
        }

        private void OnRoundSummaryStarted()
        {
            StopFreezeMonitor();
        }

        private static void OnBallsFreezeDetectedHandler()
        {
            Log.Error("Round has been frozen.");
        }

        private async Task AddBallCallerAsync()
        {
            // A cancelled or late creation disposes any finished view and leaves _ballCallerView
            // null, which keeps IsCallerActive false.
            OperationResult<IBallCallerView> createViewOperation = await _ballCallerViewsFactory.CreateBallCallerViewAsync(StopToken);

            if (createViewOperation.IsCancelled || IsControllerDead)
            {
                createViewOperation.DisposeIfCompleted();
                return;
            }

            _ballCallerView = createViewOperation.Result;
            _bingoRoomLayoutView.SetView<IBallSliderView>(_ballCallerView);
        }

        private void UpdateBallHistory(int ball)
        {
            _ballCallerView.AddBallToHistory(ball);
        }

        private async void OnHistoryButtonClicked()
        {
            // Clicks during a show or hide animation are dropped so the expanded flag stays in
            // step with the panel.
            if (_historyAnimationInProgress)
            {
                return;
            }

            _historyAnimationInProgress = true;

            if (_historyExpanded)
            {
                await HideHistoryAsync();
            }
            else
            {
                await ShowHistoryAsync();
            }

            _historyAnimationInProgress = false;
        }

        private void OnBallRemoved(IPlainBallView ballView)
        {
            // Clears the position and state left by the shift and appear animations before the
            // view goes back to the pool.
            ballView.SetInitialState();
            _ballViewsPool.Return(ballView);
        }

        private async Task ShowHistoryAsync()
        {
            // The draw order is raised before the panel animates so it draws above its neighbours
            // for the whole show animation.
            _ballCallerPlaceholder.DrawOrder = _ballCallerInfoProvider.Config.BallsHistoryDrawOrder;
            await _ballCallerView.ShowHistoryAsync();
            _historyExpanded = true;
            _autoCloseTableTimer.Start();
        }

        private async Task HideHistoryAsync()
        {
            // Stopped first so the timer cannot start a second hide while this one runs.
            _autoCloseTableTimer.Stop();
            await _ballCallerView.HideHistoryAsync();
            _historyExpanded = false;

            // For a dead controller OnStop restores the draw order itself.
            if (IsControllerDead)
            {
                return;
            }

            _ballCallerPlaceholder.DrawOrder = _initialHistoryDrawOrder;
        }

        private async void OnHideTableTimerElapsed()
        {
            if (_historyExpanded)
            {
                await HideHistoryAsync();
            }
        }

        private void StartFreezeMonitor()
        {
            // The handler is attached before monitoring starts and detached after it stops, so
            // each detection during the run is logged.
            _freezeMonitor.FreezeDetected += OnBallsFreezeDetectedHandler;
            _freezeMonitor.StartMonitoring();
        }

        private void StopFreezeMonitor()
        {
            _freezeMonitor.StopMonitoring();
            _freezeMonitor.FreezeDetected -= OnBallsFreezeDetectedHandler;
        }
    }
}
