/*
 * Watches the message service's connection and heartbeat events and raises FreezeOccured when the
 * link drops while the user's round is in progress. When it does, it also reports error 193
 * through the error handler. A lost connection or heartbeat sets an interrupted flag and checks at
 * once. While the flag stays set, each called ball checks again, so a freeze can still be declared
 * later, once the ball queue has emptied. A resume or restored heartbeat clears the flag and the
 * freeze state and raises FreezeReleased. Subscriptions start in the constructor and end in
 * Dispose.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Round.Balls;
using BB.Features.BingoGame;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.IndicationConfig;
using BB.Logging;
using BB.Messaging;
using DynamicConfig;
using System;
using XLog;

namespace BB.Bingo.Room.Modules.Features.FreezeDetector
{
    internal class RoundFreezeDetector : IRoundFreezeDetector
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("RoundFreezeDetector", LogCategory.Bingo);

        private readonly BingoEventAggregator _eventAggregator;
        private readonly IIndicationConfigProvider _indicationConfigProvider;
        private readonly IBallsQueueStatusProvider _ballsQueueStatusProvider;
        private readonly IMessageServiceLifecycle _messageServiceLifecycle;
        private readonly IErrorHandler _errorHandler;
        private readonly IBingoSession _bingoSession;

        /// <summary>
        /// Read once at construction from dynamic config; when true, a freeze is declared without
        /// waiting for the ball queue to drain.
        /// </summary>
        private readonly bool _showConnectionLostImmediately;
        /// <summary>
        /// Set on a retry or lost heartbeat and cleared on a resume or restored heartbeat; every
        /// check does nothing while it is false.
        /// </summary>
        private bool _connectionInterrupted;

        /// <summary>
        /// Both events start with an empty handler, so Invoke works even with no subscribers.
        /// </summary>
        public event Action FreezeOccured = () => { };

        public event Action FreezeReleased = () => { };

        public RoundFreezeDetector(
            BingoEventAggregator eventAggregator,
            IIndicationConfigProvider indicationConfigProvider,
            IBallsQueueStatusProvider ballsQueueStatusProvider,
            IMessageServiceLifecycle messageServiceLifecycle,
            IErrorHandler errorHandler,
            IBingoSession bingoSession,
            IDynamicConfig dynamicConfig)
        {
            _eventAggregator = eventAggregator;
            _indicationConfigProvider = indicationConfigProvider;
            _ballsQueueStatusProvider = ballsQueueStatusProvider;
            _messageServiceLifecycle = messageServiceLifecycle;
            _errorHandler = errorHandler;
            _bingoSession = bingoSession;
            _showConnectionLostImmediately = dynamicConfig.Get<bool>("round_freeze_detector:show_connection_lost_immediately");

            SubscribeForEvents();
        }

        public bool FreezeDetected { get; private set; }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// Shared by ConnectionResume and HeartbeatRestored. It raises FreezeReleased whenever an
        /// interruption is cleared, even if no freeze was declared for it. A restore with no prior
        /// loss does nothing.
        /// </summary>
        private void OnConnectionResume()
        {
            if (_connectionInterrupted)
            {
                Log.Warn("Round Freeze released");
                _connectionInterrupted = false;
                FreezeDetected = false;
                FreezeReleased.Invoke();
            }
        }

        /// <summary>
        /// Shared by ConnectionRetry and HeartbeatLost.
        /// </summary>
        private void OnConnectionRetry()
        {
            _connectionInterrupted = true;
            CheckConnectionIssues();
        }

        private void SubscribeForEvents()
        {
            _eventAggregator.Room.BallCalled.Subscribe(OnBallCalled);
            _messageServiceLifecycle.ConnectionResume += OnConnectionResume;
            _messageServiceLifecycle.ConnectionRetry += OnConnectionRetry;
            _messageServiceLifecycle.HeartbeatRestored += OnConnectionResume;
            _messageServiceLifecycle.HeartbeatLost += OnConnectionRetry;
        }

        private void UnsubscribeFromEvents()
        {
            _eventAggregator.Room.BallCalled.Unsubscribe(OnBallCalled);
            _messageServiceLifecycle.ConnectionResume -= OnConnectionResume;
            _messageServiceLifecycle.ConnectionRetry -= OnConnectionRetry;
            _messageServiceLifecycle.HeartbeatRestored -= OnConnectionResume;
            _messageServiceLifecycle.HeartbeatLost -= OnConnectionRetry;
        }

        private void CheckConnectionIssues()
        {
            // The FreezeDetected check makes the error report and FreezeOccured happen once per
            // freeze until a release clears it.
            if (!_indicationConfigProvider.Config.RoundFreezeMonitoringFeatureEnabled ||
                !_connectionInterrupted ||
                FreezeDetected)
            {
                return;
            }

            // Example: with the config flag false and balls still queued, this check passes
            // silently. The first BallCalled that finds the queue empty declares the freeze.
            var showConnectionLostImmediately = _showConnectionLostImmediately || _ballsQueueStatusProvider.IsEmpty();

            // Only a round the user is actively playing counts. Otherwise the flag stays set and
            // later ball calls try again.
            if (_bingoSession.Round.UserState == BingoUserState.InProgress && showConnectionLostImmediately)
            {
                _errorHandler.Handle(ReportableErrorExtentions.WithIxtalorErrorContextBase(new ReportableError(193)));

                Log.Warn("Round Freeze occured");
                // Set before the event, so handlers already see FreezeDetected as true.
                FreezeDetected = true;
                FreezeOccured.Invoke();
            }
        }

        /// <summary>
        /// The ball itself is unused; each call is only a chance to run the check again.
        /// </summary>
        private void OnBallCalled(BingoBall _)
        {
            CheckConnectionIssues();
        }
    }
}
