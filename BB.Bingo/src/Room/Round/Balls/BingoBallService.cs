/*
 * Schedules bingo balls received from the server and releases them on a local round clock. Ball
 * caches, room updates carrying the rack, and round freezes become BingoBall entries with due
 * times in a pending list. A 30 ms ticker advances TimeFromStartMs by measured wall time and
 * pushes each ball that has come due. Each pushed ball is recorded by number and queued for a
 * slower regular call, which plays the ball sound and raises BallCalled. Round state drives the
 * ticker: Running starts pushing, while Finished stops it and clears everything. Start must be
 * called before any of this happens, because the service only reacts to aggregator events it has
 * subscribed to.
 */
namespace BB.Bingo.Room.Round.Balls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Features.ErrorHandling;
    using Features.ErrorHandling.ErrorReporter;
    using Features.BingoGame;
    using Features.Common;
    using Features.FreezeMonitor;
    using Monosyne;
    using Monosyne.Utils;
    using Room.Common.Communication.Models;
    using Room.Common.Events;
    using Room.Common.Sounds;
    using Utils;
    using XLog;

    internal class BingoBallService : IBingoBallService, IBallsQueueStatusProvider
    {
        #region Static Fields and Properties

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BingoBallService), Logging.LogCategory.Bingo);

        #endregion

        #region Constants

        private const char BallsSeparator = ',';
        /// <summary>
        /// Spacing between regular balls until a room update supplies RAMP_TIME.
        /// </summary>
        private const int DefaultPushIntervalMs = 5000;
        private const int TickIntervalMs = 30;
        /// <summary>
        /// Minimum wall-clock gap between two regular calls in TryRegularPush.
        /// </summary>
        private const int RegularPushIntervalMs = 960;
        private const int CacheCapacity = 100;

        #endregion

        #region Instance Fields and Properties

        private readonly Game _game;
        private readonly IFramePulse _framePulse;
        private readonly IErrorHandler _errorHandler;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomSoundsPlayer _soundsPlayer;
        private readonly IFreezeMonitorSettings _freezeMonitorSettings;

        private GameTimer _ticker;
        /// <summary>
        /// True only between StartBallPush and StopBallPush; the freeze handler recreates the
        /// ticker only while this is set.
        /// </summary>
        private bool _isTickerOn;

        private readonly IFreezeMonitor _freezeMonitor;
        /// <summary>
        /// Balls not yet pushed, in arrival order rather than due order, so each tick scans the
        /// whole list for due balls.
        /// </summary>
        private readonly List<BingoBall> _ballsToPush = new List<BingoBall>(CacheCapacity);
        /// <summary>
        /// Balls already pushed but not yet called, in push order; TryRegularPush drains it.
        /// </summary>
        private readonly Queue<BingoBall> _ballsToRegularPush = new Queue<BingoBall>(CacheCapacity);

        private BingoUserState _userState;
        private BingoRoundState _roundState;
        /// <summary>
        /// Set by StartBallPush and cleared by StopBallPush; it rejects a second start and lets
        /// HandleUpdateBallsErrors detect a playing user with no pushing.
        /// </summary>
        private bool _ballsPushStarted;
        /// <summary>
        /// Wall-clock time of the previous tick, used as the base for the elapsed time added to
        /// TimeFromStartMs.
        /// </summary>
        private DateTime _lastTickTime;
        private DateTime _lastRegularPushTime;

        #endregion

        #region Auto-Properties

        public event Action<BingoBall> BallPushedRegular = delegate { };
        public event Action<BingoBall> BallPushed = delegate { };
        public event Action<BingoBall> BallCatchedUp = delegate { };

        /// <summary>
        /// Every ball pushed in the current round, keyed by number; it rejects duplicates and
        /// supplies the balls replayed by CatchUpBalls.
        /// </summary>
        public IDictionary<int, BingoBall> PushedBallsByNumbers { get; } = new Dictionary<int, BingoBall>();

        #endregion

        #region Computed Properties

        /// <summary>
        /// Rounded copy used only in log messages.
        /// </summary>
        private double TimeFromStartRoundMs => Math.Round(TimeFromStartMs);
        private bool CanPlayBingoBallSound => _userState == BingoUserState.PLAYING;

        #endregion

        #region Constructors

        public BingoBallService(
            Game game,
            IFramePulse framePulse,
            IErrorHandler errorHandler,
            BingoEventAggregator eventAggregator,
            IBingoRoomSoundsPlayer soundsPlayer,
            IFreezeMonitorSettings freezeMonitorSettings,
            IFreezeMonitorFactory freezeMonitorFactory)
        {
            _game = game;
            _framePulse = framePulse;
            _errorHandler = errorHandler;
            _eventAggregator = eventAggregator;
            _soundsPlayer = soundsPlayer;
            _freezeMonitorSettings = freezeMonitorSettings;

            PushIntervalMs = DefaultPushIntervalMs;
            // The ticker is created and stopped at once, with no OnTick handler, so nothing ticks
            // until StartBallPush replaces it.
            _ticker = new GameTimer(TickIntervalMs, _framePulse, GameTimer.TimerMode.Skippable);
            _ticker.Stop();

            _freezeMonitor = freezeMonitorFactory.Create(new FreezeMonitorParameters(30022, _freezeMonitorSettings.BingoBallGameTimerIntervalMs));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only PLAYING enables ball sounds and the missing-start check in HandleUpdateBallsErrors.
        /// </summary>
        private void OnUserStateChanged(BingoUserState state)
        {
            Log.Info($"OnUserStateChanged: {state}");
            _userState = state;
        }

        /// <summary>
        /// Runs when the freeze monitor sees no RestartMonitoring call for its configured interval;
        /// it logs the whole scheduling state.
        /// </summary>
        private void OnGameTimerFreezeDetectedHandler()
        {
            Log.Error("Game timer freezed.");
            Log.Info($"TimeFromStartMs: {TimeFromStartMs}");
            Log.Info($"_lastTickTime: {_lastTickTime.ToLocalTime():HH:mm:ss}");
            Log.Info($"_lastRegularPushTime: {_lastRegularPushTime.ToLocalTime():HH:mm:ss}");
            Log.Info($"PushIntervalMs: {PushIntervalMs}");
            Log.Info($"_userState: {_userState}");
            Log.Info($"_roundState: {_roundState}");
            Log.Info($"_ballsToPush.Count: {_ballsToPush.Count}");
            Log.Info($"_ballsToRegularPush.Count: {_ballsToRegularPush.Count}");
            Log.Info($"_isTickerOn: {_isTickerOn}");
            Log.Info($"_ticker.Left: {_ticker.Left}");
            Log.Info($"GameState: {_game.GameState}");

            if (_freezeMonitorSettings.RecreateTicker && _isTickerOn)
            {
                Log.Info("Ticker has been recreated");
                _ticker.Elapsed -= OnTick;
                _ticker.Stop();
                _ticker = new GameTimer(TickIntervalMs, _framePulse, GameTimer.TimerMode.Skippable);
                _ticker.Start();
                // The next tick measures from here, so the time spent frozen is not added to
                // TimeFromStartMs.
                _lastTickTime = Time.Now;
                _ticker.Elapsed += OnTick;
            }
        }

        #endregion

        #region Properties

        public double TimeFromStartMs { get; private set; }

        public int PushIntervalMs { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The stored subscription callbacks and the freeze handler become active here; Stop
        /// removes the same set.
        /// </summary>
        public void Start()
        {
            Log.Info(Logging.LogCategory.Bingo, "Started.");

            _eventAggregator.Service.BallsReceived.SubscribeWithReplay(OnBallsReceived);
            _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
            _eventAggregator.Service.RoundFreezeStarted.Subscribe(OnRoundFreezeStarted);

            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.UserStateChanged.Subscribe(OnUserStateChanged);
            _eventAggregator.Room.RoundStateChanged.SubscribeWithReplay(OnRoundStateChanged);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Subscribe(OnRoundTimerStarted);

            _freezeMonitor.FreezeDetected += OnGameTimerFreezeDetectedHandler;
        }

        public void Stop()
        {
            Log.Info("Stopped.");

            _eventAggregator.Service.BallsReceived.Unsubscribe(OnBallsReceived);
            _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
            _eventAggregator.Service.RoundFreezeStarted.Unsubscribe(OnRoundFreezeStarted);

            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.UserStateChanged.Unsubscribe(OnUserStateChanged);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Unsubscribe(OnRoundTimerStarted);

            _freezeMonitor.FreezeDetected -= OnGameTimerFreezeDetectedHandler;

            // StopBallPush also calls Reset, so stopping discards pending, queued and pushed
            // balls.
            StopBallPush();
        }

        /// <summary>
        /// True only when no ball is pending and no pushed ball is still waiting for its regular
        /// call.
        /// </summary>
        public bool IsEmpty() => _ballsToPush.Count == 0 && _ballsToRegularPush.Count == 0;

        #endregion

        #region Event Handling

        private void OnBallsReceived(BingoBallsDataModel model)
        {
            using (LogScope(nameof(OnBallsReceived)))
            {
                // Runs first because it can start ball pushing before the new balls are scheduled.
                HandleUpdateBallsErrors(model.delta_start, model.delta_overlap);

                // An empty or missing cache yields no balls; only time sync still happens.
                var balls = string.IsNullOrEmpty(model.cache) ? new int[0] : ParseBallsString(model.cache);
                Log.Info($"Balls were added to cacher: balls: [{string.Join(",", balls)}], delta_start Ms: {model.delta_start}, deltaOverlapS : {model.delta_overlap}, server_time : {model.server_time ?? -1}, TimeFromStartMs: {TimeFromStartRoundMs}.");
                // Cache balls are never fast, so they are spaced PushIntervalMs apart starting at
                // delta_start.
                ProcessReceivedBalls(balls, (b, i) => false, model.delta_start);
                // server_time is preferred when present; otherwise the clock jumps to delta_start.
                SyncTimeWithServer(model.server_time ?? model.delta_start);
            }
        }

        private void OnRoomUpdated(BingoRoomUpdateDataModel model)
        {
            using (LogScope(nameof(OnRoomUpdated)))
            {
                if (model.RAMP_TIME != null)
                {
                    // RAMP_TIME is in seconds; for example, 4.5 becomes 4500 ms. It is applied
                    // before the rack so the fast count below uses the new spacing.
                    PushIntervalMs = (int) (model.RAMP_TIME.Value * 1000);
                }

                if (!string.IsNullOrEmpty(model.BALL_RACK))
                {
                    IReadOnlyList<int> rackBalls = ParseBallsString(model.BALL_RACK);
                    Log.Info($"Rack balls were added to cacher: balls: [{string.Join(",", rackBalls)}], serverElapsedTimeMs: {model.delta_start}, TimeFromStartMs: {TimeFromStartRoundMs}.");

                    // Integer division gives the number of balls whose slots have already passed.
                    // For example, delta_start 12000 with a 5000 ms interval gives 2, so rack
                    // indexes 0 and 1 become fast.
                    var fastBallsAmount = model.delta_start / PushIntervalMs;
                    ProcessReceivedBalls(rackBalls, (b, i) => i < fastBallsAmount, model.delta_start);
                    SyncTimeWithServer(model.delta_start);
                }

                // NONE means the update carries no round state, so the current state is kept.
                if (model.GAME_STATUS != BingoRoundState.NONE)
                {
                    UpdateRoundState(model.GAME_STATUS);
                }
            }
        }

        private void OnRoundFreezeStarted(BingoRoundFreezeDataModel dataModel)
        {
            // Every pending ball is delayed by the freeze length. Balls already pushed are
            // unaffected.
            foreach (var bingoBall in _ballsToPush)
            {
                bingoBall.AddPushTime(dataModel.durationMs);
            }
            
            SyncTimeWithServer(dataModel.serverTimeMs);
        }

        private void OnUserRoundStarting()
        {
            using (LogScope(nameof(OnUserRoundStarting)))
            {
                // This replays the balls already pushed this round to a user who starts mid-round.
                if (PushedBallsByNumbers.Any())
                {
                    CatchUpBalls();
                }
            }
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            Log.Info($"OnRoundStateChanged: {state}");
            UpdateRoundState(state);
        }

        /// <summary>
        /// A repeated state is ignored, so the double-start error is reached only if Running
        /// arrives after another state without Finished in between. States other than Running and
        /// Finished are only recorded.
        /// </summary>
        private void UpdateRoundState(BingoRoundState state)
        {
            using (LogScope(nameof(UpdateRoundState), $"UpdateRoundState - {state}"))
            {
                if (_roundState == state)
                {
                    return;
                }

                switch (state)
                {
                    case BingoRoundState.Running:
                        StartBallPush();
                        break;
                    case BingoRoundState.Finished:
                        StopBallPush();
                        break;
                }

                _roundState = state;
            }
        }

        private void OnRoundTimerStarted(int roundTime)
        {
            using (LogScope(nameof(OnRoundTimerStarted)))
            {
                // This clears the round clock and all ball collections when a new round timer
                // starts, without touching the ticker.
                Reset();
            }
        }

        #endregion

        #region Methods

        private void StartBallPush()
        {
            using (LogScope(nameof(StartBallPush)))
            {
                // A second start is reported and ignored; the running ticker is left as it is.
                if (_ballsPushStarted)
                {
                    var error = new ReportableError(30007, $"Tried start balls push twice. TimeFromStartMs: {TimeFromStartRoundMs}.");
                    _errorHandler.Handle(error);
                    return;
                }

                _ballsPushStarted = true;

                Log.Info($"Balls pushing started. TimeFromStartMs: {TimeFromStartRoundMs}.");
                
                // A fresh ticker is used, so no handler from an earlier round stays attached.
                _ticker = new GameTimer(TickIntervalMs, _framePulse, GameTimer.TimerMode.Skippable);
                _ticker.Start();
                _isTickerOn = true;

                _lastTickTime = Time.Now;
                // Back-dated by one regular interval so the first tick may already make a regular
                // call.
                _lastRegularPushTime = Time.Now.Subtract(TimeSpan.FromMilliseconds(RegularPushIntervalMs));

                _ticker.Elapsed += OnTick;

                _freezeMonitor.StartMonitoring();
            }
        }

        private void StopBallPush()
        {
            using (LogScope(nameof(StopBallPush)))
            {
                // Reset runs before the ticker is replaced so the round data is gone even if a
                // tick is pending.
                Reset();

                _ticker.Elapsed -= OnTick;
                _ticker.Stop();
                // The replacement has no OnTick handler, so it drives nothing until StartBallPush
                // builds another.
                _ticker = new GameTimer(TickIntervalMs, _framePulse, GameTimer.TimerMode.Skippable);
                _isTickerOn = false;

                _freezeMonitor.StopMonitoring();
                
                _ballsPushStarted = false;
            }
        }

        /// <summary>
        /// Zeroes the round clock, empties all three ball collections and clears the aggregator's
        /// ball events.
        /// </summary>
        private void Reset()
        {
            using (LogScope(nameof(Reset)))
            {
                TimeFromStartMs = 0;

                PushedBallsByNumbers.Clear();
                _ballsToPush.Clear();
                _ballsToRegularPush.Clear();

                _eventAggregator.Service.BallsReceived.Clear();
                _eventAggregator.Room.BallCalled.Clear();
                _eventAggregator.Room.BallPushed.Clear();
                _eventAggregator.Room.BallReplayed.Clear();
            }
        }

        private void PushBall(BingoBall ball)
        {
            using (LogScope(nameof(PushBall)))
            {
                // A number already pushed is dropped from the pending list without raising any
                // event.
                if (PushedBallsByNumbers.ContainsKey(ball.Number))
                {
                    _ballsToPush.Remove(ball);
                    Log.Error($"PushBall: {ball}. Canceled as duplicate");
                    return;
                }

                Log.Info($"PushBall: {ball}. TotalTime: {TimeFromStartRoundMs}");
                BallPushed.Invoke(ball);
                // The second value is the lateness: round time minus due time. For example, a ball
                // due at 15000 pushed at 15020 reports 20.
                _eventAggregator.Room.BallPushed.Raise(new PushedBall(ball.Number, TimeFromStartMs - ball.PushTimeMs));
                _ballsToPush.Remove(ball);
                PushedBallsByNumbers.Add(ball.Number, ball);
                // Queued for its later regular call; the push and the call are separate events.
                _ballsToRegularPush.Enqueue(ball);
            }
        }

        private void OnTick()
        {
            // Real elapsed time is used, not TickIntervalMs, so skipped or late frames still
            // advance the round clock by the true amount.
            var intervalMs = Time.Now.Subtract(_lastTickTime).TotalMilliseconds;
            _lastTickTime = Time.Now;
            TimeFromStartMs += intervalMs;

            TryPushBalls();

            // The regular-call timestamp moves only when something was called, so the next pushed
            // ball can be called on the next tick.
            if (Time.Now.Subtract(_lastRegularPushTime).TotalMilliseconds >= RegularPushIntervalMs)
            {
                if (TryRegularPush())
                {
                    Log.Info($"LastRegularPushTime: {_lastRegularPushTime.ToLocalTime():HH:mm:ss}. TotalTime: {TimeFromStartRoundMs}. BallsToPush count: {_ballsToPush.Count}");
                    _lastRegularPushTime = Time.Now;
                }
            }

            // Each tick resets the freeze monitor's countdown; if ticks stop, FreezeDetected
            // fires.
            _freezeMonitor.RestartMonitoring();
        }

        private void TryPushBalls()
        {
            // ToArray takes a snapshot because PushBall removes items from _ballsToPush, which
            // would break a live enumeration.
            _ballsToPush.Where(b => b.PushTimeMs <= TimeFromStartMs).ToArray().ForEach(PushBall);
        }

        /// <summary>
        /// Calls at least one queued ball and returns false only when the queue is empty.
        /// </summary>
        private bool TryRegularPush()
        {
            if (_ballsToRegularPush.Count == 0)
            {
                return false;
            }

            BingoBall ball;
            do
            {
                ball = _ballsToRegularPush.Dequeue();

                // Fast balls are called silently; a regular ball plays its sound only while the
                // user is PLAYING.
                if (!ball.IsFast && CanPlayBingoBallSound)
                {
                    _soundsPlayer.PlayBingoBallSound(ball.Number);
                }

                BallPushedRegular.Invoke(ball);

                _eventAggregator.Room.BallCalled.Raise(ball);

                Log.Info($"BallPushedRegular: {ball}. TotalTime: {TimeFromStartRoundMs}");
            } while (ball.IsFast && _ballsToRegularPush.Count > 0);
            
            return true;
        }

        /// <summary>
        /// isFastCondition receives the ball number and its index in the received list.
        /// </summary>
        private void ProcessReceivedBalls(IReadOnlyList<int> balls, Func<int, int, bool> isFastCondition, int startTimeMs)
        {
            using (LogScope(nameof(ProcessReceivedBalls)))
            {
                int? lastRegPushTimeMs = null;
                for (var i = 0; i < balls.Count; i++)
                {
                    var ballNum = balls[i];
                    // Numbers already pending or pushed are skipped and do not use up a regular
                    // time slot.
                    if (_ballsToPush.Any(x => x.Number == ballNum) || PushedBallsByNumbers.ContainsKey(ballNum))
                    {
                        Log.Info($"ProcessReceivedBalls: ball {ballNum} was received.");
                        continue;
                    }

                    BingoBall ball;
                    if (isFastCondition.Invoke(ballNum, i))
                    {
                        // Fast balls get startTimeMs plus their index in ms; this keeps them
                        // ordered and makes them due almost at once.
                        ball = new BingoBall(ballNum, isFast: true, pushTimeMs: startTimeMs + i);
                    }
                    else
                    {
                        // The first regular ball is due at startTimeMs and each later one
                        // PushIntervalMs after it. For example, start 10000 and interval 5000 give
                        // 10000, 15000, 20000.
                        lastRegPushTimeMs = lastRegPushTimeMs == null ? startTimeMs : lastRegPushTimeMs.Value + PushIntervalMs;
                        ball = new BingoBall(ballNum, isFast: false, pushTimeMs: lastRegPushTimeMs.Value);
                    }

                    _ballsToPush.Add(ball);

                    Log.Info($"ProcessReceivedBalls: {ball}. TotalTime: {TimeFromStartRoundMs}");
                }
            }
        }

        /// <summary>
        /// Overwrites the local clock with the server value and restarts tick measurement from now,
        /// so the interval before this call is not added on the next tick.
        /// </summary>
        private void SyncTimeWithServer(int serverTimeFromStartMs)
        {
            using (LogScope(nameof(SyncTimeWithServer)))
            {
                TimeFromStartMs = serverTimeFromStartMs;
                _ticker.Reset();
                _lastTickTime = Time.Now;
            }
        }

        /// <summary>
        /// Raises BallCatchedUp and BallReplayed for every ball pushed so far, without touching the
        /// queues.
        /// </summary>
        private void CatchUpBalls()
        {
            using (LogScope(nameof(CatchUpBalls), $"CatchUp ball at ball cacher: balls: {string.Join(", ", PushedBallsByNumbers.Values)} TimeFromStartMs: {TimeFromStartRoundMs}."))
            {
                foreach (var ball in PushedBallsByNumbers.Values)
                {
                    BallCatchedUp.Invoke(ball);

                    _eventAggregator.Room.BallReplayed.Raise(ball);
                }
            }
        }

        private void HandleUpdateBallsErrors(int serverElapsedTimeMs, int deltaOverlapS)
        {
            // Balls arriving while the user plays but pushing never started are reported as error
            // 30008, and pushing is started here.
            if (_userState == BingoUserState.PLAYING && !_ballsPushStarted)
            {
                var error = new ReportableError(30008, $"userState: {_userState}, roundState: {_roundState}, serverElapsedTimeMs: {serverElapsedTimeMs} !");

                _errorHandler.Handle(error);
                StartBallPush();
            }

            // Reports when the local clock is ahead of the server by more than twice the overlap.
            // For example, a local clock of 12000, a server value of 5000 and an overlap of 3 s
            // give 7 > 6, which is reported.
            if ((TimeFromStartMs - serverElapsedTimeMs) / 1000d > 2 * deltaOverlapS)
            {
                var error = new ReportableError(1014, $"userState: {_userState}, roundState: {_roundState}").WithIxtalorErrorContextBase();

                _errorHandler.Handle(error);
            }
        }
        
        /// <summary>
        /// Splits on commas and parses each part; for example, "5,17,42" gives [5, 17, 42]. A
        /// non-numeric part makes int.Parse throw.
        /// </summary>
        private static IReadOnlyList<int> ParseBallsString(string balls) => balls.Split(BallsSeparator).Select(int.Parse).ToArray();

        /// <summary>
        /// Logs "Start" and the optional message now, and logs "Finish" when the returned object is
        /// disposed at the end of the using block.
        /// </summary>
        private static IDisposable LogScope(string name, string message = null)
        {
            Log.Info($"{name} - Start");

            if (message != null)
            {
                Log.Info(message);
            }

            return new DisposableSource(() => Log.Info($"{name} - Finish"));
        }

        #endregion
    }
}
