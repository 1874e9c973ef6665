using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Authorization;
using IXTALOR.Log;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Nucleus.Endpoint;
using IXTALOR.Transports;

namespace IXTALOR.Nucleus {
    /// <summary>
    /// A client of a message node: signs in over HTTP, opens a connection to the node, sends
    /// messages (tracked until the node confirms them, unless the strategy is fire-and-forget),
    /// raises received ones, and reconnects with a renewed session when the transport stops, the
    /// heart-beat is lost more often than tolerated or the network is lost.
    /// </summary>
    public class NucleusClient : IDisposable {
        private static readonly Logger Log = LogManager.GetLogger(nameof(NucleusClient));

        private readonly Func<IConnection<Message<string>>> _connectionFactory;
        private readonly NucleusClientSettings _settings;
        private readonly IAuthorizationService _authorizationService;
        private readonly IConnectionObserver _observer;
        private readonly IDeliveryManager<string> _deliveryManager;
        private readonly IDeliveryObserver _deliveryObserver;
        private readonly CancellationTokenSource _lifetimeCts = new CancellationTokenSource();
        private readonly object _sync = new object();

        private IConnectionEndpoint _endpoint;
        private IConnection<Message<string>> _connection;
        private string _proxyHost;
        private int _proxyPort = -1;
        private int _heartbeatLosses;
        private DateTime _pausedAt;

        public event Action<string> Connected = _ => { };
        public event Action ConnectionInterrupted = () => { };
        public event Action Reconnecting = () => { };
        public event Action Reconnected = () => { };
        public event Action<Exception> ReconnectFailed = _ => { };
        public event Action<Exception> ErrorOccurred = _ => { };
        public event Action HeartbeatLost = () => { };
        public event Action HeartbeatRestored = () => { };
        public event Action Disconnected = () => { };
        public event Action<string> Delivered = _ => { };
        public event Func<Message<string>, Task> Received;

        public NucleusClient(Func<IConnection<Message<string>>> connectionFactory,
                             NucleusClientSettings settings,
                             IAuthorizationService authorizationService,
                             IConnectionObserver observer,
                             IDeliveryObserver deliveryObserver) {
            _connectionFactory = connectionFactory;
            _settings = settings;
            _authorizationService = authorizationService;
            _observer = observer;
            _deliveryObserver = deliveryObserver;
            if (settings.DeliveryStrategyType != DeliveryStrategyType.FireAndForgetWithoutConfirmation) {
                _deliveryManager = DefaultDeliveryManagerFactory.Create<string>(settings.DeliveryStrategyType, deliveryObserver);
            }
        }

        /// <summary>
        /// Runs a reconnect routine: at its simplest once; a caller may retry it.
        /// </summary>
        public Func<Func<CancellationToken, Task<IConnection<Message<string>>>>, CancellationToken,
            Task<IConnection<Message<string>>>> ReconnectStrategy { get; set; }

        public NucleusClientState State { get; private set; } = NucleusClientState.Initial;

        public bool IsConnected => State == NucleusClientState.Connected && _connection?.IsConnected == true;

        public string SessionId => _endpoint?.SessionId;

        public bool IsNetworkAvailable { get; private set; } = true;

        public async Task Connect(IConnectionEndpoint endpoint, CancellationToken cancellationToken) {
            lock (_sync) {
                if (State != NucleusClientState.Initial) {
                    throw new InvalidOperationException("Cannot connect a client that is not in the Initial state.");
                }

                State = NucleusClientState.Connecting;
            }

            try {
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_lifetimeCts.Token, cancellationToken)) {
                    var proxied = endpoint.WithProxy(_proxyHost, _proxyPort);
                    _endpoint = proxied.SessionId == null
                        ? await _authorizationService.Authorize(proxied, linkedCts.Token).ConfigureAwait(false)
                        : await _authorizationService.ProlongSession(proxied, linkedCts.Token).ConfigureAwait(false);
                    var connection = await OpenConnection(linkedCts.Token).ConfigureAwait(false);
                    lock (_sync) {
                        if (State != NucleusClientState.Connecting) {
                            throw new OperationCanceledException("Client was disconnected while connecting.");
                        }

                        _connection = connection;
                        State = NucleusClientState.Connected;
                    }
                }
            } catch {
                lock (_sync) {
                    if (State == NucleusClientState.Connecting) {
                        State = NucleusClientState.Disconnected;
                    }
                }

                throw;
            }

            Log.Info("Connected to " + _endpoint.Destination);
            Connected(_endpoint.Destination);
        }

        /// <summary>
        /// With a confirming strategy the message is tracked, and with a guaranteed one the call
        /// returns once the node confirmed it.
        /// </summary>
        public async Task Send(Message<string> message, CancellationToken cancellationToken) {
            var connection = _connection;
            if (State != NucleusClientState.Connected || connection == null) {
                throw new InvalidOperationException("Client is not connected.");
            }

            if (_deliveryManager == null) {
                await connection.Send(message, cancellationToken).ConfigureAwait(false);
                return;
            }

            var deliveryTask = _deliveryManager.CreateTask(message, cancellationToken);
            await connection.Send(message, cancellationToken).ConfigureAwait(false);
            if (_deliveryManager.DeliveryStrategy.IsGuaranteed) {
                await deliveryTask.Task.ConfigureAwait(false);
            }
        }

        public async Task Disconnect() {
            IConnection<Message<string>> connection;
            lock (_sync) {
                if (State == NucleusClientState.Initial || State == NucleusClientState.Disconnecting ||
                    State == NucleusClientState.Disconnected) {
                    return;
                }

                State = NucleusClientState.Disconnecting;
                connection = _connection;
                _connection = null;
            }

            _lifetimeCts.Cancel();
            _deliveryManager?.CancelAll();
            await StopConnection(connection, true).ConfigureAwait(false);

            State = NucleusClientState.Disconnected;
            Log.Info("Disconnected");
            Disconnected();
        }

        /// <summary>
        /// Closes the connection while the application is paused; Resume opens a new one.
        /// </summary>
        public async Task Pause() {
            IConnection<Message<string>> connection;
            lock (_sync) {
                if (State != NucleusClientState.Connected) {
                    return;
                }

                State = NucleusClientState.Paused;
                _pausedAt = DateTime.UtcNow;
                connection = _connection;
            }

            await StopConnection(connection, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Reconnects after a pause. Within the transparent timeout (when enabled) the caller sees
        /// no interruption events, only a failure.
        /// </summary>
        public Task Resume() {
            lock (_sync) {
                if (State != NucleusClientState.Paused) {
                    return Task.CompletedTask;
                }
            }

            var transparent = _settings.TransparentPauseResumeHandling &&
                              (DateTime.UtcNow - _pausedAt).TotalMilliseconds <= _settings.TransparentPauseResumeTimeout;
            return Reconnect(ReconnectReason.PauseResume, NucleusClientState.Paused, !transparent);
        }

        /// <summary>
        /// A network lost under a live connection interrupts it (NetworkLost); the reconnect waits
        /// for the network to return.
        /// </summary>
        public void SetNetworkAvailable(bool isNetworkAvailable) {
            var lost = IsNetworkAvailable && !isNetworkAvailable;
            IsNetworkAvailable = isNetworkAvailable;
            if (lost) {
                Reconnect(ReconnectReason.NetworkLost, NucleusClientState.Connected, true).AvoidUnobserved();
            }
        }

        /// <summary>
        /// Moves a live connection onto a new one (Migration), the reconnect routine run by the
        /// given strategy.
        /// </summary>
        public Task Migrate(Func<Func<CancellationToken, Task<IConnection<Message<string>>>>, CancellationToken,
            Task<IConnection<Message<string>>>> strategy) {
            return Reconnect(ReconnectReason.Migration, NucleusClientState.Connected, true, strategy);
        }

        /// <summary>
        /// Used from the next connect or reconnect on; a null host or port -1 means no proxy.
        /// </summary>
        public void SetProxy(string host, int port) {
            _proxyHost = host;
            _proxyPort = port;
        }

        public void Dispose() {
            IConnection<Message<string>> connection;
            lock (_sync) {
                connection = _connection;
                _connection = null;
                State = NucleusClientState.Disconnected;
            }

            _lifetimeCts.Cancel();
            var undelivered = _deliveryManager?.GetUndelivered().Count ?? 0;
            _deliveryManager?.CancelAll();
            if (undelivered > 0) {
                _deliveryObserver?.Terminated($"Client disposed with {undelivered} undelivered messages");
            }

            StopConnection(connection, false).AvoidUnobserved();
        }

        private async Task<IConnection<Message<string>>> OpenConnection(CancellationToken cancellationToken) {
            var connection = _connectionFactory();
            Subscribe(connection);
            try {
                await connection.Start(CreateRequest(_endpoint), cancellationToken).ConfigureAwait(false);
            } catch {
                Unsubscribe(connection);
                throw;
            }

            return connection;
        }

        /// <summary>
        /// The node is reached under the endpoint's address with ws/wss, the path of the transport
        /// type and the session id in the query; the sub-protocols are those the sign-in offered
        /// for that transport. The type is the preferred one when the sign-in offered it (or none),
        /// else the first offered; the factory is asked for the transport that carries it: long
        /// polling, or its WebSocket transport (Unknown, no other wish) for the rest.
        /// </summary>
        private ConnectionRequest CreateRequest(IConnectionEndpoint endpoint) {
            var preferredName = _settings.PreferredTransportType.ToString().ToLowerInvariant();
            var offered = _authorizationService.TransportsSettings;
            var transportSettings = offered?.FirstOrDefault(t => string.Equals(t.type, preferredName, StringComparison.OrdinalIgnoreCase))
                                    ?? offered?.FirstOrDefault();
            var transportName = transportSettings?.type ?? preferredName;
            var longPolling = transportName.IndexOf("polling", StringComparison.OrdinalIgnoreCase) >= 0;

            var uri = new UriBuilder(endpoint.Uri) {
                Scheme = endpoint.Secure ? "wss" : "ws",
                Path = endpoint.Uri.AbsolutePath.TrimEnd('/') + "/" + transportName,
                Query = "socket_session=" + Uri.EscapeDataString(endpoint.SessionId)
            };

            return new ConnectionRequest {
                Uri = uri.Uri,
                SessionId = endpoint.SessionId,
                Destination = endpoint.Destination,
                TransportType = longPolling ? TransportType.LongPolling : TransportType.Unknown,
                TransferMode = _settings.PreferredTransferMode,
                SubProtocols = transportSettings?.subProtocols?.Select(p => p.qualifiedName ?? p.type).ToArray(),
                CompressionSettings = _settings.CompressionSettings,
                Proxy = endpoint.HasProxy ? new WebProxy(endpoint.ProxyHost, endpoint.ProxyPort) : null,
                SendHeartbeatIntervalMs = _settings.SendHeartbeatIntervalMs,
                ReceiveHeartbeatIntervalMs = _settings.ReceiveHeartbeatIntervalMs,
                HeartbeatCheckMs = _settings.HeartbeatCheckMs,
                HeartbeatTolerance = _settings.HeartbeatTolerance
            };
        }

        private async Task Reconnect(ReconnectReason reason, NucleusClientState fromState, bool notify,
            Func<Func<CancellationToken, Task<IConnection<Message<string>>>>, CancellationToken,
                Task<IConnection<Message<string>>>> strategy = null) {
            IConnection<Message<string>> oldConnection;
            lock (_sync) {
                if (State != fromState) {
                    return;
                }

                State = NucleusClientState.Reconnecting;
                oldConnection = _connection;
                _connection = null;
            }

            Log.Info("Reconnecting, reason: " + reason);
            StopConnection(oldConnection, false).AvoidUnobserved();
            _observer?.Reconnect(reason);
            if (notify) {
                ConnectionInterrupted();
                Reconnecting();
            }

            try {
                strategy = strategy ?? ReconnectStrategy ?? ((routine, token) => routine(token));
                var connection = await strategy(ReconnectRoutine, _lifetimeCts.Token).ConfigureAwait(false);
                lock (_sync) {
                    if (State != NucleusClientState.Reconnecting) {
                        StopConnection(connection, false).AvoidUnobserved();
                        return;
                    }

                    _connection = connection;
                    _heartbeatLosses = 0;
                    State = NucleusClientState.Connected;
                }

                ResendUndelivered(connection);
                if (notify) {
                    Reconnected();
                }
            } catch (Exception ex) {
                Log.Error("Reconnect failed", ex);
                lock (_sync) {
                    if (State == NucleusClientState.Reconnecting) {
                        State = NucleusClientState.Disconnected;
                    }
                }

                _deliveryManager?.CancelAll();
                _observer?.ReconnectFailed(reason, GetErrorReason(ex), ex.Message, ex);
                ReconnectFailed(ex);
            }
        }

        /// <summary>
        /// While there is no network nothing is tried: the network is checked again after each of
        /// the no-internet check delays, and the attempt fails when it is still gone.
        /// </summary>
        private async Task<IConnection<Message<string>>> ReconnectRoutine(CancellationToken cancellationToken) {
            foreach (var delay in _settings.NoInternetCheckDelaysMs.TakeWhile(_ => !IsNetworkAvailable)) {
                await Task.Delay(delay, cancellationToken).ConfigureAwait(false);
            }

            if (!IsNetworkAvailable) {
                throw new CommunicationException("No network connection");
            }

            _endpoint = await _authorizationService
                .ProlongSession(_endpoint.WithProxy(_proxyHost, _proxyPort), cancellationToken)
                .ConfigureAwait(false);
            return await OpenConnection(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Messages still waiting for confirmation go out again on the new connection, in order.
        /// </summary>
        private void ResendUndelivered(IConnection<Message<string>> connection) {
            if (_deliveryManager == null) {
                return;
            }

            foreach (var task in _deliveryManager.GetUndelivered()) {
                connection.Send(task.Message, CancellationToken.None).AvoidUnobserved();
            }
        }

        private ReconnectErrorReason GetErrorReason(Exception ex) {
            if (_lifetimeCts.IsCancellationRequested) {
                return ReconnectErrorReason.Disposed;
            }

            if (ex is OperationCanceledException) {
                return ReconnectErrorReason.Canceled;
            }

            if (ex is UnauthorizedAccessException || ex is AuthorizationFailedException) {
                return ReconnectErrorReason.SessionError;
            }

            if (ex is MaxReconnectsReachedException) {
                return ReconnectErrorReason.MaxReconnectsReached;
            }

            return IsNetworkAvailable ? ReconnectErrorReason.Unknown : ReconnectErrorReason.NoNetworkConnection;
        }

        private async Task StopConnection(IConnection<Message<string>> connection, bool graceful) {
            if (connection == null) {
                return;
            }

            Unsubscribe(connection);
            try {
                await connection.Stop(graceful).ConfigureAwait(false);
            } catch (Exception ex) {
                Log.Warn("Stopping connection failed", ex);
            }
        }

        private void Subscribe(IConnection<Message<string>> connection) {
            connection.MessageReceived += OnMessageReceived;
            connection.MessageDelivered += OnMessageDelivered;
            connection.HeartbeatLost += OnHeartbeatLost;
            connection.HeartbeatRestored += OnHeartbeatRestored;
            connection.ProtocolErrorOccurred += OnProtocolErrorOccurred;
            connection.TransportStopped += OnTransportStopped;
        }

        private void Unsubscribe(IConnection<Message<string>> connection) {
            connection.MessageReceived -= OnMessageReceived;
            connection.MessageDelivered -= OnMessageDelivered;
            connection.HeartbeatLost -= OnHeartbeatLost;
            connection.HeartbeatRestored -= OnHeartbeatRestored;
            connection.ProtocolErrorOccurred -= OnProtocolErrorOccurred;
            connection.TransportStopped -= OnTransportStopped;
        }

        private Task OnMessageReceived(IConnection<Message<string>> connection, Message<string> message) {
            return Received.InvokeAsync(message);
        }

        private void OnMessageDelivered(IConnection<Message<string>> connection, string taskId) {
            _deliveryManager?.ConfirmDelivery(taskId);
            Delivered(taskId);
        }

        private void OnHeartbeatLost(IConnection<Message<string>> connection) {
            _observer?.ErrorOccurred(ErrorReason.PingTimeout, "Heartbeat lost");
            HeartbeatLost();
            if (Interlocked.Increment(ref _heartbeatLosses) > _settings.HeartbeatLossToleranceCount) {
                Reconnect(ReconnectReason.HeartbeatLost, NucleusClientState.Connected, true).AvoidUnobserved();
            }
        }

        private void OnHeartbeatRestored(IConnection<Message<string>> connection) {
            Interlocked.Exchange(ref _heartbeatLosses, 0);
            HeartbeatRestored();
        }

        private void OnProtocolErrorOccurred(IConnection<Message<string>> connection, string message) {
            _observer?.ErrorOccurred(ErrorReason.ProtocolErrorOccurred, message);
            ErrorOccurred(new CommunicationException("Protocol error: " + message));
        }

        private void OnTransportStopped(IConnection<Message<string>> connection) {
            Reconnect(ReconnectReason.TransportStopped, NucleusClientState.Connected, true).AvoidUnobserved();
        }
    }
}
