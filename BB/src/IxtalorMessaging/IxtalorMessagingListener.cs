/*
 * Keeps one messaging-client connection for a session and routes received JSON messages to the
 * handlers registered for their type field. ConnectAsync runs a retry loop that builds a fresh
 * client for each attempt, feeds it the current network and proxy status, hooks its events and
 * connects, waiting longer after each failure. A failed reconnect or a client error tears the
 * client down and restarts that loop under the dispose token. Received messages reach each
 * matching handler through the thread environment, where the handler decodes its own payload type.
 * _state is set by the connect path and by client events, and it steers DisconnectAsync and
 * Dispose.
 */
using System;
using System.Collections.Generic;
using BB.App;
using BB.Logging;
using BB.Messaging;
using BB.Utils;
using Core;
using Core.App;
using Core.Network;
using Core.Utils;
using Monosyne.Threading;
using IXTALOR;
using XLog;
using Logger = XLog.Logger;

namespace BB.IxtalorMessaging
{
    public class IxtalorMessagingListener : IIxtalorMessagingListener
    {
        /// <summary>
        /// Upper bound on the wait between connect attempts: 300000 ms, which is five minutes.
        /// </summary>
        private const int MaxConnectRetryDelayMs = 300000;
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(IxtalorMessagingListener));

        private readonly Func<IMessagingClient<string>> _messagingClientFactory;
        private readonly INetworkStatusMonitor _networkStatusMonitor;
        private readonly IProxyStatusMonitor _proxyStatusMonitor;
        private readonly IApp _app;
        private readonly IThreadEnvironment _threadEnvironment;
        private readonly IMessageCoder<string> _messageCoder;
        private readonly IIxtalorMessagingListenerObserver _ixtalorMessagingListenerObserver;
        /// <summary>
        /// Handlers keyed by the message type field. Each wraps a caller's typed action, and the
        /// map is guarded by _subscriptionsLock.
        /// </summary>
        private readonly Dictionary<string, List<Action<IXTALOR.Message<string>>>> _subscriptions = new Dictionary<string, List<Action<IXTALOR.Message<string>>>>();
        /// <summary>
        /// Cancelled on Dispose. Its token drives the retry loops started after a failed reconnect
        /// or a client error.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _disposeTokenSource = new System.Threading.CancellationTokenSource();
        private readonly System.Threading.CancellationToken _disposeToken;

        private IMessagingClient<string> _messagingClient;
        private MessagingState _state;
        private string _sessionId;
        private bool _disposed;
        private readonly object _subscriptionsLock = new object();

        public IxtalorMessagingListener(
            Func<IMessagingClient<string>> messagingClientFactory,
            INetworkStatusMonitor networkStatusMonitor,
            IProxyStatusMonitor proxyStatusMonitor,
            IApp app,
            IThreadEnvironment threadEnvironment,
            IIxtalorMessagingListenerObserver ixtalorMessagingListenerObserver,
            IMessageCoder<string> messageCoder)
        {
            _messagingClientFactory = messagingClientFactory;
            _networkStatusMonitor = networkStatusMonitor;
            _proxyStatusMonitor = proxyStatusMonitor;
            _app = app;
            _threadEnvironment = threadEnvironment;
            _ixtalorMessagingListenerObserver = ixtalorMessagingListenerObserver;
            _messageCoder = messageCoder;

            _disposeToken = _disposeTokenSource.Token;
        }

        public System.Threading.Tasks.Task ConnectAsync(string sessionId, System.Threading.CancellationToken cancellationToken)
        {
            // The session id is kept in a field because later retries and restarted loops read it
            // from there.
            VerifyDispose();

            _sessionId = sessionId;
            return TryConnectUntilSuccessAsync(cancellationToken);
        }

        public async System.Threading.Tasks.Task DisconnectAsync()
        {
            VerifyDispose();

            // Nothing to do if no connection is up or a disconnect is already under way.
            if (_state.In(MessagingState.Disconnected,
                         MessagingState.Disconnecting,
                         MessagingState.ConnectAttemptFailed))
            {
                return;
            }

            Log.InfoFormat(LogCategory.Ixtalor, "Disconnecting. State - {0}.", _state);
            // The state is set to Disconnecting before the await, so a second call made during the
            // await returns early.
            _state = MessagingState.Disconnecting;
            await _messagingClient.Disconnect();
            Log.InfoFormat(LogCategory.Ixtalor, "Disconnected. State - {0}.", _state);
            _state = MessagingState.Disconnected;
        }

        public IDisposable Subscribe<T>(string type, Action<T> action)
        {
            VerifyDispose();

            // When a message arrives, the wrapper decodes the payload as MessageDto<T> and passes
            // its payload field to action.
            void ActionWrapper(IXTALOR.Message<string> message) => OnMessageReceived(action, message);

            lock (_subscriptionsLock)
            {
                // The first subscriber of a type creates its list.
                if (!_subscriptions.TryGetValue(type, out var subscriptions))
                {
                    subscriptions = new List<Action<IXTALOR.Message<string>>>();
                    _subscriptions.Add(type, subscriptions);
                }

                subscriptions.Add(ActionWrapper);
            }

            return new Disposable(() =>
            {
                lock (_subscriptionsLock)
                {
                    if (_subscriptions.TryGetValue(type, out var subscriptions))
                    {
                        // When the list holds one handler, the whole entry for the type is
                        // removed. Otherwise only this wrapper is removed. That removal matches
                        // because delegates compare by method and target, and both conversions of
                        // ActionWrapper share the same closure.
                        if (subscriptions.Count == 1)
                        {
                            _subscriptions.Remove(type);
                        }
                        else
                        {
                            subscriptions.Remove(ActionWrapper);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Runs once. Cancelling the dispose token first stops any retry loop waiting on it. If a
        /// client exists, it is disconnected unless the state is already Disconnected or
        /// ConnectAttemptFailed, then its events are unhooked and it is disposed.
        /// </summary>
        public async void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();

            if (_messagingClient == null)
            {
                return;
            }

            if (_state.NotIn(MessagingState.Disconnected, MessagingState.ConnectAttemptFailed))
            {
                await _messagingClient.Disconnect();
            }

            UnsubscribeFromEvents();
            _messagingClient.Dispose();
        }

        private void VerifyDispose()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(IxtalorMessagingListener));
            }
        }

        private void OnConnected(string destination)
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Connected to destination {0}. State - {1}", destination, _state);
        }

        private void OnConnectionInterrupted()
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Connection interrupted. State - {0}", _state);
            // The interruption, reconnecting and reconnected events only log and record the new
            // state, which DisconnectAsync and Dispose read.
            _state = MessagingState.ConnectionInterrupted;
        }

        private void OnReconnecting()
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Reconnecting to game. State - {0}", _state);
            _state = MessagingState.Reconnecting;
        }

        private void OnReconnected()
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Reconnected to game. State - {0}", _state);
            _state = MessagingState.Reconnected;
        }

        private void OnHeartbeatLost()
        {
            Log.InfoFormat(LogCategory.Ixtalor, "HeartbeatLost. State - {0}.", _state);
        }

        private void OnHeartbeatRestored()
        {
            Log.InfoFormat(LogCategory.Ixtalor, "HeartbeatRestored. State - {0}.", _state);
        }


        /// <summary>
        /// The client is dropped and a new retry loop starts under the dispose token, so only
        /// disposing this listener stops it. The token given to ConnectAsync no longer applies.
        /// </summary>
        private async void OnReconnectFailed(Exception exception)
        {
            UnsubscribeFromEvents();

            var errorMessage = $"Reconnect failed. State - {_state}. Reason: `{exception.Message}`";
            Log.Error(LogCategory.Ixtalor, errorMessage, exception);

            _state = MessagingState.Disconnected;
            _messagingClient.Dispose();

            await TryConnectUntilSuccessAsync(_disposeToken);
        }

        /// <summary>
        /// Same teardown and restart as a failed reconnect.
        /// </summary>
        private async void OnErrorOccurred(Exception exception)
        {
            UnsubscribeFromEvents();

            var errorMessage = $"Connection error occured. State - {_state}. Reason: `{exception.Message}`";
            Log.Error(LogCategory.Ixtalor, errorMessage, exception);

            _state = MessagingState.Disconnected;
            _messagingClient.Dispose();

            await TryConnectUntilSuccessAsync(_disposeToken);
        }

        private void OnDisconnected()
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Disconnected. State - {0}", _state);
        }

        /// <summary>
        /// Passes the current connectivity straight to the client.
        /// </summary>
        private void OnNetworkStatusChanged(NetworkStatus previous, NetworkStatus current)
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Network status changed from - {0}, to - {1}", previous, current);
            _messagingClient.SetNetworkAvailable(current.IsConnected);
        }

        private void OnProxyStatusChanged(ProxyStatus status)
        {
            Log.InfoFormat(LogCategory.Ixtalor, "Proxy status changed: host - {0}, port - {1}", status.Host, status.Port);
            _messagingClient.SetProxy(status.Host, status.Port);
        }

        /// <summary>
        /// Pausing and resuming the app pauses and resumes the current client.
        /// </summary>
        private void OnGamePaused()
        {
            Log.Info(LogCategory.Ixtalor, "Game paused");
            _messagingClient.Pause();
        }

        private void OnGameResumed()
        {
            Log.Info(LogCategory.Ixtalor, "Game resumed");
            _messagingClient.Resume();
        }

        /// <summary>
        /// Quadratic back-off in milliseconds, with a cap. Attempt 1 gives 1000, 2 gives 4000, 3
        /// gives 9000 and 17 gives 289000. Attempt 18 would give 324000, so it is held at 300000.
        /// </summary>
        static int CalculateDelayMs(int attemptCounter)
        {
            return Math.Min(attemptCounter * attemptCounter * 1000, MaxConnectRetryDelayMs);
        }

        private async System.Threading.Tasks.Task ConnectInternalAsync(string sessionId, System.Threading.CancellationToken cancellationToken)
        {
            // Each attempt builds a new client, because a failed attempt disposes the previous
            // one.
            _messagingClient = _messagingClientFactory();

            var status = _networkStatusMonitor.Status;
            // Passing the same status as both old and new pushes the current network availability
            // and proxy to the client before connecting, since no change event may come.
            OnNetworkStatusChanged(status, status);
            OnProxyStatusChanged(_proxyStatusMonitor.Status);

            // Events are hooked before Connect so that Connected and other events raised during it
            // are handled.
            SubscribeToEvents();

            Log.InfoFormat(LogCategory.Ixtalor, "Connecting. State - {0}", _state);
            _state = MessagingState.Connecting;

            try
            {
                var queryMap = new Dictionary<string, string>
                {
                    {"sessionId", sessionId}
                };
                await _messagingClient.Connect(queryMap, cancellationToken);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Cancellation through the caller's token unhooks events, disconnects and
                // rethrows, so it does not become a ConnectionException.
                Log.InfoFormat(LogCategory.Ixtalor, "Connection cancelled. State - {0}", _state);
                UnsubscribeFromEvents();
                await DisconnectAsync();
                throw;
            }
            catch (Exception ex)
            {
                // The state at the moment Connect failed is captured before being replaced by
                // ConnectAttemptFailed. It travels in the exception to the observer.
                var previousState = _state;

                Log.Warn(LogCategory.Ixtalor, $"Connection failed. State - {previousState}", ex);
                _state = MessagingState.ConnectAttemptFailed;
                UnsubscribeFromEvents();
                _messagingClient.Dispose();

                throw new ConnectionException(previousState, ex);
            }

            Log.InfoFormat(LogCategory.Ixtalor, "Connected. State - {0}", _state);
            // Connected is set only after Connect completes without throwing.
            _state = MessagingState.Connected;
        }

        private async System.Threading.Tasks.Task TryConnectUntilSuccessAsync(System.Threading.CancellationToken cancellationToken)
        {
            // delayMs grows with each attempt until it reaches the cap. After that the counter
            // stops, and every wait stays at 300000 ms.
            var attemptCounter = 1;
            var delayMs = 0;

            while (true)
            {
                if (delayMs < MaxConnectRetryDelayMs)
                {
                    delayMs = CalculateDelayMs(attemptCounter++);
                }

                try
                {
                    // Success leaves the loop. Any failure waits delayMs before retrying.
                    await ConnectInternalAsync(_sessionId, cancellationToken);
                    break;
                }
                catch (ConnectionException ex)
                {
                    _ixtalorMessagingListenerObserver.ConnectionFailed(ex.State, ex);
                }
                catch (Exception ex)
                {
                    // A rethrown cancellation also lands here. Task.Delay with the cancelled token
                    // then throws, and the loop ends.
                    Log.Error(LogCategory.Ixtalor, "Connection failed", ex);
                }

                try
                {
                    await System.Threading.Tasks.Task.Delay(delayMs, cancellationToken);
                }
                catch (System.OperationCanceledException)
                {
                    // Cancelling during the wait ends the loop without an exception, so the
                    // returned task completes normally.
                    break;
                }
            }
        }

        private System.Threading.Tasks.Task OnReceivedAsync(IXTALOR.Message<string> message)
        {
            // Messages are decoded twice: here only for the type field, and later in each handler
            // for the full payload.
            var payload = message.Payload;

            MessageTypeDto typeDto;
            try
            {
                typeDto = (MessageTypeDto) _messageCoder.Decode(payload, typeof(MessageTypeDto));
            }
            catch (MessageCoderException ex)
            {
                // An envelope that cannot be decoded is logged, reported to the observer and
                // dropped.
                Log.Warn("Failed to decode message: " + payload, ex);
                _ixtalorMessagingListenerObserver.MessageTypeDecodeFailed(payload, ex);
                return System.Threading.Tasks.Task.CompletedTask;
            }

            Action<IXTALOR.Message<string>>[] subscriptions = null;

            lock (_subscriptionsLock)
            {
                if (_subscriptions.TryGetValue(typeDto.type, out var subscriptionsList))
                {
                    // Copying under the lock lets handlers be added or removed while this message
                    // is being dispatched.
                    subscriptions = subscriptionsList.ToArray();
                }
            }

            if (subscriptions != null)
            {
                foreach (var subscription in subscriptions)
                {
                    // Handlers run through the thread environment, not on the client's receive
                    // path. The returned task is already complete and does not wait for them.
                    _threadEnvironment.MarshalAsync(() => subscription(message));
                }
            }
            else
            {
                Log.InfoFormat(LogCategory.Ixtalor, "No subscribers were found for message {0}", message.Payload);
            }


            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void OnMessageReceived<T>(Action<T> action, IXTALOR.Message<string> message)
        {
            var payload = message.Payload;

            MessageDto<T> dto;
            try
            {
                dto = (MessageDto<T>) _messageCoder.Decode(payload, typeof(MessageDto<T>));
            }
            catch (MessageCoderException ex)
            {
                Log.Warn("Failed to decode message: " + payload, ex);
                // A payload decode failure is reported separately from a type decode failure, and
                // the action is skipped.
                _ixtalorMessagingListenerObserver.MessageDecodeFailed(payload, ex);
                return;
            }

            action(dto.payload);
        }

        /// <summary>
        /// Hooks the monitor, app and client events, and UnsubscribeFromEvents removes the same
        /// set. Both act on the current _messagingClient, so they must be paired around each
        /// client.
        /// </summary>
        private void SubscribeToEvents()
        {
            _networkStatusMonitor.Changed += OnNetworkStatusChanged;
            _proxyStatusMonitor.Changed += OnProxyStatusChanged;
            _app.Paused += OnGamePaused;
            _app.Resumed += OnGameResumed;

            _messagingClient.HeartbeatLost += OnHeartbeatLost;
            _messagingClient.HeartbeatRestored += OnHeartbeatRestored;
            _messagingClient.Connected += OnConnected;
            _messagingClient.ConnectionInterrupted += OnConnectionInterrupted;
            _messagingClient.Reconnecting += OnReconnecting;
            _messagingClient.Reconnected += OnReconnected;
            _messagingClient.ReconnectFailed += OnReconnectFailed;
            _messagingClient.ErrorOccurred += OnErrorOccurred;
            _messagingClient.Disconnected += OnDisconnected;
            _messagingClient.Received += OnReceivedAsync;
        }

        private void UnsubscribeFromEvents()
        {
            _messagingClient.HeartbeatLost -= OnHeartbeatLost;
            _messagingClient.HeartbeatRestored -= OnHeartbeatRestored;
            _messagingClient.Connected -= OnConnected;
            _messagingClient.ConnectionInterrupted -= OnConnectionInterrupted;
            _messagingClient.Reconnecting -= OnReconnecting;
            _messagingClient.Reconnected -= OnReconnected;
            _messagingClient.ReconnectFailed -= OnReconnectFailed;
            _messagingClient.ErrorOccurred -= OnErrorOccurred;
            _messagingClient.Disconnected -= OnDisconnected;
            _messagingClient.Received -= OnReceivedAsync;
            _networkStatusMonitor.Changed -= OnNetworkStatusChanged;
            _proxyStatusMonitor.Changed -= OnProxyStatusChanged;
            _app.Paused -= OnGamePaused;
            _app.Resumed -= OnGameResumed;
        }

        /// <summary>
        /// Carries the state in which a connect attempt failed. The retry loop passes it to the
        /// observer.
        /// </summary>
        private sealed class ConnectionException : AppException
        {
            public readonly MessagingState State;

            public ConnectionException(MessagingState state, Exception inner) : base(string.Empty, inner)
            {
                State = state;
            }
        }
    }
}
