/*
 * Connects one transport and one protocol for a single session. Start creates a channel pair,
 * starts a transport from the factory on the transport side, then builds the protocol on the
 * application side and starts its handshake; the connection counts as connected only after both
 * have started. Stop runs in the opposite order: the protocol first, then the completed output,
 * then the transport. Callbacks from the transport and the protocol are raised again as the
 * connection's events, with the connection as sender. An instance can be started only once, and
 * Send works only between a successful Start and a stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Log;
using IXTALOR.Protocols;
using IXTALOR.Transports;

namespace IXTALOR {
    /// <summary>
    /// One transport with one protocol on top: the protocol's frames go through a channel pair to
    /// the transport, and the events of both are raised as the connection's own.
    /// </summary>
    public class Connection<TMessage> : IConnection<TMessage> {
        private static readonly Logger Log = LogManager.GetLogger("Connection");

        private readonly ITransportFactory _transportFactory;
        private readonly IProtocolFactory<TMessage, ConnectionRequest> _protocolFactory;
        private readonly ISessionStorage _sessionStorage;

        /// <summary>
        /// These three are null until Start sets them. Stop treats a null _transport as "never
        /// started", and _protocol stays null if the transport fails to start.
        /// </summary>
        private ITransport _transport;
        private IProtocol<TMessage> _protocol;
        private ChannelConnection<byte[], Job<byte[]>> _application;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets null. MessageReceived
        /// has no default handler and is raised only through InvokeAsync.
        /// </summary>
        public event Action<IConnection<TMessage>, string> MessageDelivered = (c, id) => { };
        public event Func<IConnection<TMessage>, TMessage, Task> MessageReceived;
        public event Action<IConnection<TMessage>> HeartbeatLost = c => { };
        public event Action<IConnection<TMessage>> HeartbeatRestored = c => { };
        public event Action<IConnection<TMessage>, string> ProtocolErrorOccurred = (c, m) => { };
        public event Action<IConnection<TMessage>> TransportStopped = c => { };

        public Connection(ITransportFactory transportFactory,
                          IProtocolFactory<TMessage, ConnectionRequest> protocolFactory,
                          ISessionStorage sessionStorage) {
            _transportFactory = transportFactory;
            _protocolFactory = protocolFactory;
            _sessionStorage = sessionStorage;
        }

        public bool IsConnected { get; private set; }
        public string ConnectionId { get; private set; }

        public async Task Start(ConnectionRequest request, CancellationToken cancellationToken) {
            // _transport is set as soon as the factory returns, so even a Start that fails later
            // blocks a second Start. A failed connection must be replaced with a new instance.
            if (_transport != null) {
                throw new InvalidOperationException("A connection can be started once.");
            }

            // Each Start gets a fresh id, and every log line of this connection carries it.
            ConnectionId = Guid.NewGuid().ToString("N");
            Log.Info($"ConnectionId {ConnectionId}: Starting {request}");

            // _application keeps the application side. The protocol reads received bytes from its
            // Input and writes send Jobs to its Output.
            var transportSide = ChannelConnection<byte[], Job<byte[]>>.CreatePair(out _application);
            _transport = _transportFactory.CreateTransport(request.TransportType, _sessionStorage);
            // The handlers are attached before the transport starts, so a stop or a receipt during
            // the transport's start already reaches them.
            _transport.Stopped += OnTransportStopped;
            _transport.Receiving += OnTransportReceiving;
            await _transport.Start(request.ToTransportRequest(), transportSide, request.TransferMode, ConnectionId,
                                   cancellationToken).ConfigureAwait(false);

            // The protocol is created only after the transport has started, so its channel already
            // has a live peer.
            _protocol = _protocolFactory.Create(_application, request, _sessionStorage);
            _protocol.Received += OnProtocolReceived;
            _protocol.Delivered += OnProtocolDelivered;
            _protocol.ErrorOccurred += OnProtocolErrorOccurred;
            _protocol.HeartbeatLost += OnProtocolHeartbeatLost;
            _protocol.HeartbeatRestored += OnProtocolHeartbeatRestored;

            try {
                // Stopping the transport ends the protocol's input, which fails a pending handshake.
                using (cancellationToken.Register(() => _transport.Stop(false))) {
                    await _protocol.Start(ConnectionId).ConfigureAwait(false);
                }
            } catch (Exception ex) {
                // A failed handshake stops both parts without grace. If the token was cancelled,
                // the caller gets OperationCanceledException; otherwise the original failure is
                // rethrown.
                Log.Error($"ConnectionId {ConnectionId}: Protocol start failed", ex);
                await _protocol.Stop(false).ConfigureAwait(false);
                await _transport.Stop(false).ConfigureAwait(false);
                cancellationToken.ThrowIfCancellationRequested();
                throw;
            }

            // IsConnected becomes true only here, after both starts have succeeded.
            IsConnected = true;
            Log.Info($"ConnectionId {ConnectionId}: Started");
        }

        public async Task Stop(bool graceful) {
            if (_transport == null) {
                return;
            }

            // Clearing IsConnected first means the Stopped callback that the transport raises
            // while stopping sees wasConnected false. TransportStopped then does not fire for a
            // stop the caller asked for.
            IsConnected = false;
            Log.Info($"ConnectionId {ConnectionId}: Stopping (graceful={graceful})");
            // The protocol is null when the transport start threw, so only the transport is
            // stopped in that case.
            if (_protocol != null) {
                await _protocol.Stop(graceful).ConfigureAwait(false);
            }

            // A completed output lets the transport send what is queued and close.
            _application.Output.TryComplete();
            await _transport.Stop(graceful).ConfigureAwait(false);
        }

        public Task Send(TMessage message, CancellationToken cancellationToken) {
            // This throws before Start, after Stop, and after the transport stopped by itself,
            // because each of these leaves IsConnected false.
            if (!IsConnected) {
                throw new InvalidOperationException("Connection is not started.");
            }

            return _protocol.Send(message, cancellationToken);
        }

        private void OnTransportStopped(TransportException exception) {
            Log.Info($"ConnectionId {ConnectionId}: Transport stopped", exception);
            var wasConnected = IsConnected;
            IsConnected = false;
            // TransportStopped is raised only when the transport ends an established connection,
            // not while Start is still running.
            if (wasConnected) {
                TransportStopped(this);
            }
        }

        /// <summary>
        /// Any data the transport receives counts as a heartbeat. The null check covers receipts
        /// that arrive while the transport is starting, before the protocol exists.
        /// </summary>
        private void OnTransportReceiving() => _protocol?.TriggerReceiveHeartbeat();

        private Task OnProtocolReceived(TMessage message) => MessageReceived.InvokeAsync(this, message);

        private void OnProtocolDelivered(string id) => MessageDelivered(this, id);

        private void OnProtocolErrorOccurred(string message) => ProtocolErrorOccurred(this, message);

        private void OnProtocolHeartbeatLost() => HeartbeatLost(this);

        private void OnProtocolHeartbeatRestored() => HeartbeatRestored(this);
    }
}
