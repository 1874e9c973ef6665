/*
 * Turns batches of ball numbers from PvpBallsDto messages into timed ball calls on the event bus.
 * Each received number is scheduled at the previous ball's time plus the configured interval and
 * held in a cache. A callback on every timer tick moves due balls into a FIFO queue, marks them
 * pushed and raises PvpBallPushedEvent. A second callback, every 750 ms, dequeues at most one ball
 * and raises PvpBallCalledEvent. Setup must run before balls arrive, since the interval is read as
 * each ball is scheduled.
 */
using BB.EventBus;
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel.Events;
using BB.Features.Pvp.Duel.Timer;
using BB.Logging;
using BB.MonosyneExt;
using BB.Utils;
using XLog;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {

    internal class PvpBallCaller : IPvpBallCaller, IPvpBallsQueueStatusProvider {
        private static readonly XLog.Logger Log = LogManager.Default.GetLogger(nameof(PvpBallCaller), LogCategory.Bingo);
        /// <summary>
        /// Spacing between calls, so several balls that fall due on one tick are still called 750
        /// ms apart.
        /// </summary>
        private const int CallIntervalMs = 750;
        private const int BallCapacity = 100;

        private readonly IPvpDuelEventBus _eventBus;
        private readonly IPvpTimer _pvpTimer;

        private IDisposable[] _subscriptions;
        private int _ballCallInterval;
        private int _lastPushTimeMs;

        /// <summary>
        /// Pushed balls keyed by number; Dictionary.Add throws if the same number is pushed twice.
        /// </summary>
        private readonly IDictionary<int, PvpBallModel> _pushedBalls = new Dictionary<int, PvpBallModel>(BallCapacity);
        private readonly Queue<PvpBallModel> _ballsToCall = new Queue<PvpBallModel>(BallCapacity);
        /// <summary>
        /// Received balls waiting for their scheduled time; IsEmpty checks only this list, so balls
        /// queued but not yet called do not count.
        /// </summary>
        private readonly IList<PvpBallModel> _ballCache = new List<PvpBallModel>(BallCapacity);

        public PvpBallCaller(IPvpDuelEventBus eventBus, IPvpTimer pvpTimer) {
            _eventBus = eventBus;
            _pvpTimer = pvpTimer;
        }

        public void Setup(int ballCallInterval) {
            _ballCallInterval = ballCallInterval;
        }

        public void Start() {
            _subscriptions = new IDisposable[] {
                _eventBus.SubscribeCallback<PvpBallsDto>(OnBallsReceived),
                _pvpTimer.AddCallback(OnPushTimerElapsed),
                _pvpTimer.AddCallback(OnCallTimerElapsed, CallIntervalMs),
            };
        }

        public void Stop() {
            _ballCache.Clear();
            _ballsToCall.Clear();
            _pushedBalls.Clear();
            _lastPushTimeMs = 0;
            _ballCallInterval = 0;
            _subscriptions.DisposeAll();
        }

        public bool IsBallPushed(int ballNumber) {
            return _pushedBalls.TryGetValue(ballNumber, out var _);
        }

        public bool IsEmpty() {
            return _ballCache.Count == 0;
        }

        private void OnBallsReceived(PvpBallsDto ballsDto) {
            Log.Info($"Balls received: {string.Join(", ", ballsDto.numbers)}");
            
            foreach (var number in ballsDto.numbers) {
                // Times chain across batches: with interval 2000 after Setup, balls are due at
                // 2000, 4000 and 6000, and the next batch continues from 8000.
                var callTimeMs = _lastPushTimeMs + _ballCallInterval;
                _ballCache.Add(new PvpBallModel(number, callTimeMs));
                _lastPushTimeMs = callTimeMs;
            }
        }

        private bool OnPushTimerElapsed(int timeFromStartMs, int deltaTimeMs) {
            // ToArray snapshots the due balls before AddBallToCallQueue removes them from
            // _ballCache; removing while enumerating the list would throw.
            _ballCache
                .Where(b => b.TimeAfterStartToCallMs <= timeFromStartMs)
                .ToArray()
                .ForEach(AddBallToCallQueue);
            return true;
        }

        private bool OnCallTimerElapsed(int timeFromStartMs, int deltaTimeMs) {
            if (_ballsToCall.TryDequeue(out var ball)) {
                Log.Info($"Call the ball: {ball.BallNumber}, total time: {timeFromStartMs}");
                _eventBus.Raise(new PvpBallCalledEvent(ball.BallNumber));
                return true;
            }

            return false;
        }

        private void AddBallToCallQueue(PvpBallModel ball) {
            Log.Info($"Push the ball: {ball.BallNumber}");
            _ballCache.Remove(ball);
            _pushedBalls.Add(ball.BallNumber, ball);
            _eventBus.Raise(new PvpBallPushedEvent(ball.BallNumber));
            _ballsToCall.Enqueue(ball);
        }
    }
}
