/*
 * Turns messaging-connection signals into duel freeze events. A retry or a lost heartbeat marks
 * the connection as interrupted. While it stays interrupted, a freeze is raised once, either when
 * a duel message is sent or when a retry or pushed ball finds the balls queue empty. A resume or
 * restored heartbeat clears both flags and raises a release, and a full connection loss is
 * forwarded as its own event. Subscriptions are made in the constructor and removed in Dispose,
 * which is why Initialize has nothing to do.
 */
using System;
using BB.EventBus;
using BB.Messaging;
using BB.Features.Pvp.Core;
using BB.MonosyneExt;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.BallPanel.Events;
using BB.Features.Pvp.Duel.Events;


namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal class PvpDuelFreezeDetector  : IPvpDuelFreezeDetector, IDisposable
    {
        private readonly IMessageServiceLifecycle _messageServiceLifecycle;
        private readonly IPvpBallsQueueStatusProvider _ballsQueueStatusProvider;
        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpDuelEventBus _duelEventBus;

        /// <summary>
        /// Set by a retry or a lost heartbeat, and cleared only by a resume or a restored
        /// heartbeat.
        /// </summary>
        private bool _connectionInterrupted;
        /// <summary>
        /// Keeps more than one freeze event from being raised per interruption.
        /// </summary>
        private bool _freezeDetected;

        private IDisposable[] _subscriptions;

        public PvpDuelFreezeDetector(
            IMessageServiceLifecycle messageServiceLifecycle,
            IPvpBallsQueueStatusProvider ballsQueueStatusProvider,
            PvpEventAggregator eventAggregator,
            IPvpDuelEventBus  duelEventBus 
        ) 
        {
            _messageServiceLifecycle = messageServiceLifecycle;
            _ballsQueueStatusProvider = ballsQueueStatusProvider;
            _eventAggregator = eventAggregator;
            _duelEventBus = duelEventBus;

            SubscribeForEvents();
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void OnConnectionRetry()
        {
            _connectionInterrupted = true;

            CheckConnectionIssues();
        }

        private void OnConnectionResume()
        {
            // The release is raised whenever the connection had been interrupted, even if no
            // freeze was raised during that interruption. A resume with no prior interruption
            // raises nothing.
            if (_connectionInterrupted)
            {
                _connectionInterrupted = false;
                _freezeDetected        = false;

                _duelEventBus.Raise(PvpDuelFreezeReleasedEvent.Default);
            }
        }

        private void SubscribeForEvents()
        {
            _messageServiceLifecycle.ConnectionLost    += OnConnectionLost;
            _messageServiceLifecycle.ConnectionResume  += OnConnectionResume;
            _messageServiceLifecycle.ConnectionRetry   += OnConnectionRetry;
            // Heartbeat signals share the resume and retry handlers, so either source can start or
            // end an interruption.
            _messageServiceLifecycle.HeartbeatRestored += OnConnectionResume;
            _messageServiceLifecycle.HeartbeatLost     += OnConnectionRetry;

            _subscriptions = new[]
            {
                _duelEventBus.SubscribeCallback<PvpDuelMessageSentEvent>(OnMessageSent),
                _duelEventBus.SubscribeCallback<PvpBallPushedEvent>(OnBallPushed)
            };
        }

        private void UnsubscribeFromEvents()
        {
            _messageServiceLifecycle.ConnectionLost    -= OnConnectionLost;
            _messageServiceLifecycle.ConnectionResume  -= OnConnectionResume;
            _messageServiceLifecycle.ConnectionRetry   -= OnConnectionRetry;
            _messageServiceLifecycle.HeartbeatRestored -= OnConnectionResume;
            _messageServiceLifecycle.HeartbeatLost     -= OnConnectionRetry;
            
            _subscriptions.DisposeAll();
        }

        private void OnConnectionLost()
        {
            _duelEventBus.Raise(PvpDuelConnectionLostEvent.Default);
        }

        private void OnBallPushed(PvpBallPushedEvent _)
        {
            CheckConnectionIssues();
        }

        private void OnMessageSent(PvpDuelMessageSentEvent _) 
        {
            if (_freezeDetected || !_connectionInterrupted)
            {
                return;
            }

            _freezeDetected = true;
            _duelEventBus.Raise(PvpDuelFreezeOccurredEvent.Default);
        }

        private void CheckConnectionIssues()
        {
            if (_freezeDetected || !_connectionInterrupted)
            {
                return;
            }
            
            // While balls are still queued, no freeze is raised yet, and a later ball push or
            // retry checks again.
            if (_ballsQueueStatusProvider.IsEmpty())
            {
                _freezeDetected = true;

                _duelEventBus.Raise(PvpDuelFreezeOccurredEvent.Default);
            }
        }
    }
}
