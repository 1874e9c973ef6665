using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Log;
using IXTALOR.Protocols;

namespace IXTALOR.Stomp.Protocols {
    /// <summary>
    /// Messages over STOMP 1.2: the start handshake is CONNECT/CONNECTED with the session id and
    /// heart-beats, then a SUBSCRIBE to the request's destination. A message becomes a SEND frame
    /// (with a receipt header when it carries an acknowledge id), a MESSAGE frame becomes a
    /// message, a RECEIPT reports the delivery of the message with that id, and an ERROR frame is
    /// reported as a protocol error.
    /// </summary>
    public class StompProtocol : AbstractProtocol<Message<string>, StompFrame> {
        private static readonly Logger Log = LogManager.GetLogger("StompProtocol");
        private static readonly TimeSpan StopHandshakeTimeout = TimeSpan.FromSeconds(5);
        private const string DisconnectReceipt = "disconnect";

        private readonly ChannelConnection<byte[], Job<byte[]>> _channel;
        private readonly ConnectionRequest _request;
        private readonly StompMessageHistory _history;

        private readonly TaskCompletionSource<StompFrame> _connected =
            new TaskCompletionSource<StompFrame>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly TaskCompletionSource<bool> _disconnected =
            new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public StompProtocol(ChannelConnection<byte[], Job<byte[]>> channel, ConnectionRequest request,
                             StompMessageHistory history = null)
            : base(StopHandshakeTimeout) {
            _channel = channel;
            _request = request;
            _history = history;
        }

        protected override StompFrame Encode(Message<string> message) {
            var frame = new StompFrame(StompFrame.Send, message.Payload);
            foreach (var header in message.Headers) {
                frame.Headers[header.Key] = header.Value;
            }

            frame.Headers["destination"] = _request.Destination;
            if (message.AcknowledgeId != null) {
                frame.Headers["receipt"] = message.AcknowledgeId;
            }

            return frame;
        }

        /// <summary>
        /// Only MESSAGE frames are messages; other frames decode to null and are not raised.
        /// </summary>
        protected override Message<string> Decode(StompFrame frame) {
            return frame.Command == StompFrame.Message
                ? new Message<string>(frame.Body, new Dictionary<string, string>(frame.Headers))
                : null;
        }

        /// <summary>
        /// A message whose id is already in the history is a repeat and is not raised again.
        /// </summary>
        protected override bool Validate(Message<string> message) {
            if (message == null) {
                return false;
            }

            return _history == null || !message.Headers.TryGetValue("message-id", out var id) || _history.Add(id);
        }

        protected override async Task SendOther(StompFrame frame, CancellationToken cancellationToken) {
            var job = new Job<byte[]>(frame.ToBytes());
            await _channel.Output.WritePayloadAsync(job, cancellationToken).ConfigureAwait(false);
            // The job completes once the transport has put it on the wire.
            using (cancellationToken.Register(() => job.TryCancel())) {
                await job.Task.ConfigureAwait(false);
            }
        }

        protected override Task BeforeStart() {
            ReadLoop().AvoidUnobserved();
            return Task.CompletedTask;
        }

        protected override async Task StartHandshake(CancellationToken cancellationToken) {
            var connect = new StompFrame(StompFrame.Connect);
            connect.Headers["accept-version"] = "1.2";
            connect.Headers["host"] = _request.Uri?.Host ?? string.Empty;
            connect.Headers["heart-beat"] = $"{Math.Max(0, _request.SendHeartbeatIntervalMs)},{Math.Max(0, _request.ReceiveHeartbeatIntervalMs)}";
            if (_request.SessionId != null) {
                connect.Headers["session"] = _request.SessionId;
            }

            await SendOther(connect, cancellationToken).ConfigureAwait(false);
            var connected = await _connected.Task.WithCancellation(cancellationToken).ConfigureAwait(false);

            // heart-beat "sx,sy": the server sends every sx ms and wants a frame every sy ms; each
            // side uses the larger of what one offers and the other wants, 0 switching it off.
            ParseHeartbeat(connected.GetHeader("heart-beat"), out var serverSends, out var serverWants);
            var send = Negotiate(_request.SendHeartbeatIntervalMs, serverWants);
            var receive = Negotiate(_request.ReceiveHeartbeatIntervalMs, serverSends);
            SetupHeartbeat(receive, send, _request.HeartbeatTolerance, TimeSpan.FromMilliseconds(Math.Max(1, _request.HeartbeatCheckMs)));

            var subscribe = new StompFrame(StompFrame.Subscribe);
            subscribe.Headers["id"] = "0";
            subscribe.Headers["destination"] = _request.Destination;
            subscribe.Headers["ack"] = "auto";
            await SendOther(subscribe, cancellationToken).ConfigureAwait(false);
        }

        protected override Task HandleSendHeartbeatLost() {
            return SendOther(StompFrame.Heartbeat(), CancellationToken.None);
        }

        protected override async Task StopHandshake(CancellationToken cancellationToken) {
            if (!_connected.Task.IsCompleted || _connected.Task.IsFaulted) {
                return;
            }

            var disconnect = new StompFrame(StompFrame.Disconnect);
            disconnect.Headers["receipt"] = DisconnectReceipt;
            await SendOther(disconnect, cancellationToken).ConfigureAwait(false);
            await _disconnected.Task.WithCancellation(cancellationToken).ConfigureAwait(false);
        }

        protected override void Receiving(StompFrame frame) {
            switch (frame.Command) {
                case StompFrame.Connected:
                    _connected.TrySetResult(frame);
                    break;
                case StompFrame.Receipt:
                    var receiptId = frame.GetHeader("receipt-id");
                    if (receiptId == DisconnectReceipt) {
                        _disconnected.TrySetResult(true);
                    } else {
                        InvokeDelivered(receiptId);
                    }

                    break;
                case StompFrame.Error:
                    var error = frame.GetHeader("message") ?? frame.Body;
                    _connected.TrySetException(new CommunicationException("Server refused the connection: " + error));
                    InvokeErrorOccurred(error);
                    break;
            }
        }

        /// <summary>
        /// Reads what the transport received until it stops; a handshake still waiting then fails.
        /// </summary>
        private async Task ReadLoop() {
            try {
                while (await _channel.Input.WaitToReadAsync().ConfigureAwait(false)) {
                    while (_channel.Input.TryRead(out var payload)) {
                        foreach (var frame in StompFrame.Parse(payload)) {
                            try {
                                await OnReceived(frame).ConfigureAwait(false);
                            } catch (Exception ex) {
                                // A failing handler loses its message, not the connection.
                                Log.Error("ConnectionId " + ConnectionId + ": Handling " + frame + " failed", ex);
                            }
                        }
                    }
                }

                _connected.TrySetException(new CommunicationException("Connection closed before the STOMP handshake"));
            } catch (Exception ex) {
                Log.Error("ConnectionId " + ConnectionId + ": Receiving failed", ex);
                _connected.TrySetException(new CommunicationException("Receiving failed", ex));
                if (!StopCalled) {
                    InvokeErrorOccurred(ex.Message);
                }
            } finally {
                _disconnected.TrySetResult(false);
            }
        }

        private static void ParseHeartbeat(string value, out int sends, out int wants) {
            sends = wants = 0;
            var parts = value?.Split(',');
            if (parts == null || parts.Length != 2) {
                return;
            }

            int.TryParse(parts[0], out sends);
            int.TryParse(parts[1], out wants);
        }

        private static int Negotiate(int own, int other) => own <= 0 || other <= 0 ? 0 : Math.Max(own, other);
    }

    /// <summary>
    /// Creates the STOMP protocol of a connection.
    /// </summary>
    public class StompProtocolFactory : IProtocolFactory<Message<string>, ConnectionRequest> {
        private readonly StompMessageHistory _history;

        public StompProtocolFactory(StompMessageHistory history = null) {
            _history = history;
        }

        public IProtocol<Message<string>> Create(ChannelConnection<byte[], Job<byte[]>> channel, ConnectionRequest request,
                                                 ISessionStorage sessionStorage) {
            return new StompProtocol(channel, request, _history);
        }
    }
}
