/*
 * Runs a WebSocket connection as a transport. InternalStart connects and then starts two loops: a
 * send loop that drains jobs from the channel reader onto the socket, and a receive loop that
 * reassembles frames into messages and writes them to the channel writer. Running completes when
 * both loops end; its continuation marks the transport stopped, disposes the socket, completes the
 * channel writer and raises the stopped notification, with a TransportException on failure. Two
 * token sources coordinate shutdown: _transportCts ends the send loop and channel writes, while
 * _receiveCts ends the receive loop, either at once or after a delay on a graceful close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using IXTALOR.Log;
using IXTALOR.WebSockets;

namespace IXTALOR.Transports
{
    public class WebSocketTransport : TransportBase
    {
        public override TransferMode Mode { get; protected set; } = TransferMode.Binary;
        /// <summary>
        /// Stays completed until InternalStart replaces it with the combined loop task; Stop awaits
        /// it.
        /// </summary>
        internal Task Running { get; set; } = Task.CompletedTask;

        /// <summary>
        /// Default grace period for the receive loop after a graceful close, so remaining frames,
        /// including the server's close frame, can still be read.
        /// </summary>
        private static readonly TimeSpan DefaultReceiveCancellationDelay = TimeSpan.FromMilliseconds(5000);
        private static readonly Logger Log = LogManager.GetLogger("WebSocketTransport");

        private readonly IClientWebSocket _webSocket;

        private readonly CancellationTokenSource _transportCts;
        private readonly CancellationTokenSource _receiveCts;
        private readonly TimeSpan _receiveCancellationDelay;
        private ISessionStorage _sessionStorage;

        /// <summary>
        /// Holds 0 or 1 and is switched with Interlocked, so CloseOutputAsync is issued at most
        /// once even when the send loop and Stop close the socket concurrently.
        /// </summary>
        private int _closeOutputCalled;
        private Channel<byte[], Job<byte[]>> _channel;
        private string _connectionId;
        /// <summary>
        /// Set in the Running continuation; Stop returns early once it is true.
        /// </summary>
        private bool _stopped;

        /// <summary>
        /// Fixed in Connect and read once by each loop when it starts. The outgoing settings may be
        /// downgraded by ValidateOutgoingDeflateDataSettings.
        /// </summary>
        private DeflateSettings _incomingDataDeflateSettings;
        private DeflateSettings _outgoingDataDeflateSettings;

        public WebSocketTransport(IClientWebSocket webSocket, ISessionStorage sessionStorage, TimeSpan? receiveCancellationDelay = null)
        {
            _sessionStorage = sessionStorage;
            _webSocket = webSocket;
            // Each transport gets its own cookie container. A zero KeepAliveInterval turns off the
            // socket options' built-in keep-alive pings.
            _webSocket.Options.Cookies = new CookieContainer();
            _webSocket.Options.KeepAliveInterval = TimeSpan.Zero;

            _transportCts = new CancellationTokenSource();
            _receiveCts = new CancellationTokenSource();
            _receiveCancellationDelay = receiveCancellationDelay ?? DefaultReceiveCancellationDelay;
        }

        public override TransportType TransportType => TransportType.WebSocket;

        protected override async Task InternalStart(TransportRequest request,
            Channel<byte[], Job<byte[]>> channel, TransferMode requestedTransferMode, string connectionId, CancellationToken cancellationToken)
        {
            _channel = channel;
            _channel.Reader.Completion.AvoidUnobserved();

            Mode = requestedTransferMode;
            _connectionId = connectionId;
            Log.Info($"ConnectionId {_connectionId}: Starting transport. Transfer mode: {requestedTransferMode}");
            // Connect must finish first because it sets the deflate settings that both loops read
            // on startup.
            await Connect(request, cancellationToken).ConfigureAwait(false);

            // Both loops start without being awaited. InternalStart returns once they are running,
            // and their outcome surfaces only through Running.
            var sendTask = SendLoop();
            var receiveTask = ReceiveLoop();

            Running = Task.WhenAll(sendTask, receiveTask).ContinueWith(t =>
            {
                // _stopped is set and the socket disposed before the stopped notification is
                // raised, so a Stop called from that notification returns early.
                _stopped = true;
                _webSocket.Dispose();

                if (t.IsFaulted)
                {
                    Log.Error("ConnectionId " + _connectionId + ": Transport stopped.", t.Exception?.InnerException);
                    var ex = t.Exception?.InnerException;
                    // A null exception stays null, a TransportException passes through unchanged,
                    // and any other exception is wrapped; for example, an IOException becomes
                    // TransportException("Communication failed").
                    var transportException = (ex == null || ex is TransportException) ? (TransportException)ex : new TransportException("Communication failed", ex);
                    // On failure, the stopped notification is raised only if this call completes
                    // the writer. After the receive loop has already completed it on a close
                    // frame, TryComplete returns false and InvokeStopped is not called here.
                    if (_channel.Writer.TryComplete())
                    {
                        InvokeStopped(transportException);
                    }
                }
                else
                {
                    Log.Info("ConnectionId " + _connectionId + ": Transport stopped.");
                    // On success, the TryComplete result is ignored and the stopped notification
                    // is always raised.
                    _channel.Writer.TryComplete();
                    InvokeStopped();
                }

                // Returning t and then unwrapping makes Running fault or complete exactly as the
                // combined loop task did.
                return t;
            }).Unwrap().WithAvoidUnobserved();
        }

        private async Task Connect(TransportRequest request, CancellationToken cancellationToken)
        {
            var uri = request.GetUri();

            // Sub-protocols, the proxy and the extensions have to be set on Options before
            // ConnectAsync uses them.
            foreach (var subProtocol in request.SubProtocols)
            {
                _webSocket.Options.AddSubProtocol(subProtocol);
            }

            if (request.Proxy != null)
            {
                _webSocket.Options.Proxy = request.Proxy;
            }

            // Requests deflate and offers client_no_context_takeover; what the server actually
            // accepted is read back after connecting.
            if (request.CompressionSettings.Enabled)
            {
                _webSocket.Options.AddExtension("permessage-deflate");
                _webSocket.Options.AddExtension("client_no_context_takeover");
            }

            try
            {
                Log.Info("ConnectionId " + _connectionId + ".");
                Log.Debug($"ConnectionId {_connectionId}: Connecting to {uri}");
                await _webSocket.ConnectAsync(uri, cancellationToken).ConfigureAwait(false);

                var negotiatedExtensionEnabled = _webSocket.CompressionMode == WebSocketCompressionMode.Negotiated;

                // Context takeover is assumed for a direction unless the negotiated extensions
                // list the matching no_context_takeover token. For example, a negotiated
                // connection that lists only client_no_context_takeover gives outgoing false and
                // incoming true.
                var outgoingNegotiatedCtx = negotiatedExtensionEnabled && !_webSocket.Options.NegotiatedExtensions.Contains("client_no_context_takeover");
                var incomingNegotiatedCtx = negotiatedExtensionEnabled && !_webSocket.Options.NegotiatedExtensions.Contains("server_no_context_takeover");

                _incomingDataDeflateSettings = new DeflateSettings(
                    negotiatedExtensionEnabled, // if server does not negotiate then we accept incoming messages with uncompressed payload, so this can not hurt even it's false
                    incomingNegotiatedCtx,
                    null);

                _outgoingDataDeflateSettings = new DeflateSettings(
                    negotiatedExtensionEnabled,
                    outgoingNegotiatedCtx, // In theory this could be negotiated up to the extension limit, but the WebSocket backend does not currently handle the takeover parameter, so we stay on the safe side.
                    request.CompressionSettings.Policy);

                ValidateOutgoingDeflateDataSettings();

                Log.Info("ConnectionId " + _connectionId + ". Compression [incoming: " + _incomingDataDeflateSettings + ", outgoing: " + _outgoingDataDeflateSettings + "]");
                Log.Debug($"ConnectionId {_connectionId}: Connected to {uri}. Compression [incoming: {_incomingDataDeflateSettings}, outgoing: {_outgoingDataDeflateSettings}]");
            }
            catch (Exception ex)
            {
                Log.Error("ConnectionId " + _connectionId + " failed", ex);
                Log.Debug($"ConnectionId {_connectionId}: Connect to {uri} failed");
                // On failure the socket is disposed and the error is wrapped, so callers of Start
                // see a TransportException and the loops never start.
                _webSocket.Dispose();
                throw new TransportException("Connect to web socket failed", ex);
            }
        }

        /// <summary>
        /// Turns off outgoing compression whenever it is enabled together with context takeover.
        /// For example, a server that negotiates deflate without client_no_context_takeover ends
        /// with outgoing (enabled=false, contextTakeover=false) while incoming stays enabled. The
        /// replacement also drops the compression policy.
        /// </summary>
        private void ValidateOutgoingDeflateDataSettings()
        {
            /// Deflate compression of outgoing data with context takeover not yet supported by the WebSocket backend, at least not on all platforms.
            /// Lets make this safe for now.
            if (_outgoingDataDeflateSettings.Enabled && _outgoingDataDeflateSettings.ContextTakeover)
            {
                var reason = "Deflate compression with context takeover not supported for outgoing data. Server must negotiate \"client_no_context_takeover\" web-socket extensions. Outgoing data compression will be disabled.";
                Log.Info("ConnectionId " + _connectionId + ": " + reason);
                _outgoingDataDeflateSettings = new DeflateSettings(false, false);
            }
        }

        public override async Task Stop(bool graceful)
        {
            // A Stop after both loops have finished does nothing. A Stop while they are running
            // begins closing, then waits for Running and swallows any fault from it.
            if (_stopped)
            {
                Log.Info("ConnectionId " + _connectionId + ": Transport already stopped");
                return;
            }

            Log.Info($"ConnectionId {_connectionId}: Transport stopping (graceful={graceful})");
            await CloseWebSocket(graceful).ConfigureAwait(false);

            try
            {
                await Running.ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }
        }

        protected override string GetName()
        {
            return "websocket";
        }

        private async Task ReceiveLoop()
        {
            Log.Info("ConnectionId " + _connectionId + ": Receive loop started");

            // The accumulator's context takeover follows the incoming setting negotiated with the
            // server.
            var messageAccumulator = new SelectiveDeflateMessageAccumulator(4096, _incomingDataDeflateSettings.ContextTakeover);

            try
            {
                while (!_receiveCts.Token.IsCancellationRequested)
                {
                    // A buffer is rented for each frame and handed back to the accumulator
                    // together with the frame's byte count and compression flag.
                    var buffer = messageAccumulator.RentBuffer();
                    var frameResult = await _webSocket.ExtReceiveAsync(buffer, _receiveCts.Token).ConfigureAwait(false);

                    Log.Debug($"ConnectionId {_connectionId}: Frame received. Type: {frameResult.MessageType}, size: {frameResult.Count}, compressed: {frameResult.IsCompressed}, EndOfMessage: {frameResult.EndOfMessage}.");

                    if (frameResult.MessageType == WebSocketMessageType.Close)
                    {
                        Log.Info($"ConnectionId {_connectionId}: Websocket closed by the server. Close status {frameResult.CloseStatus}");
                        // A close frame completes the channel writer with null for a normal
                        // closure, or with a TransportException otherwise, and then ends the loop
                        // normally.
                        _channel.Writer.Complete(GetExceptionFromCloseStatus(frameResult));
                        return;
                    }

                    // Raised for each data frame, before the message is complete.
                    InvokeReceiving();

                    messageAccumulator.Accumulate(buffer, frameResult.Count, frameResult.IsCompressed);

                    // Fragments keep accumulating until the final frame. A message split into
                    // three frames yields one GetNextMessage call, on the third frame, using that
                    // frame's compression flag.
                    if (!frameResult.EndOfMessage)
                    {
                        continue;
                    }

                    var message = messageAccumulator.GetNextMessage(frameResult.IsCompressed);
                    try
                    {
                        // Once _transportCts is canceled, messages are dropped instead of written.
                        // A cancellation during the write is swallowed, so the loop keeps reading
                        // until _receiveCts stops it.
                        if (!_transportCts.Token.IsCancellationRequested)
                        {
                            Log.Debug($"ConnectionId {_connectionId}: Writing message to channel, Message size: {message.Length}");
                            await _channel.Writer.WritePayloadAsync(message, _transportCts.Token).ConfigureAwait(false);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        //ignore
                        Log.Info("ConnectionId " + _connectionId + ": Canceled writing message to channel");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation of the receive token is a normal exit. Other errors are wrapped in
                // TransportException, which faults Running.
                Log.Info("ConnectionId " + _connectionId + ": Receive loop cancelled");
            }
            catch (WebSocketException ex)
            {
                Log.Error("ConnectionId " + _connectionId + ": Receive loop failed", ex);
                throw new TransportException("ConnectionId " + _connectionId + ": Receive failed", ex);
            }
            catch (Exception ex)
            {
                Log.Error("ConnectionId " + _connectionId + ": Receive loop failed !!!UWP SPECIFIC BUG!!!", ex);
                throw new TransportException("ConnectionId " + _connectionId + ": Receive failed", ex);
            }
            finally
            {
                Log.Info("ConnectionId " + _connectionId + ": Receive loop stopped");
                messageAccumulator.Dispose();
                // Every exit cancels _transportCts, which tells the send loop to stop as well.
                _transportCts.Cancel();
            }
        }

        private static TransportException GetExceptionFromCloseStatus(WebSocketReceiveResult result)
        {
            // A missing status maps to the enum's zero value, which is not NormalClosure (1000),
            // so it produces an exception like any other non-normal status.
            if (result.CloseStatus.GetValueOrDefault() == WebSocketCloseStatus.NormalClosure)
            {
                return null;
            }

            return new TransportException($"Websocket closed with error: {result.CloseStatus}.");
        }

        private async Task SendLoop()
        {
            Log.Info("ConnectionId " + _connectionId + ": Send loop started");

            // The frame type follows the transfer mode chosen at start, and each job is sent as
            // one complete message.
            var messageType = Mode == TransferMode.Binary ? WebSocketMessageType.Binary : WebSocketMessageType.Text;

            // The encoder is chosen once per loop run, and the outgoing policy is handed to the
            // deflate encoder. Encode reports whether result should be sent in place of the
            // original payload.
            IMessageEncoder compressor = _outgoingDataDeflateSettings.Enabled
                ? new DeflateMessageEncoder(_outgoingDataDeflateSettings.CompressionSettingsPolicy)
                : new NoOpMessageEncoder();

            try
            {
                // After each wakeup, all queued jobs are drained. The outer loop ends when the
                // reader is completed, and the wait is bound to _transportCts.
                while (await _channel.Reader.WaitToReadAsync().WithCancellation(_transportCts.Token).ConfigureAwait(false))
                {
                    while (_channel.Reader.TryRead(out var job))
                    {
                        Log.Debug($"ConnectionId {_connectionId}: Read message from channel, Payload size: {job.Payload.Length}");

                        try
                        {
                            var compressed = compressor.Encode(job.Payload, out byte[] result);
                            await _webSocket.SendAsync(
                                buffer: new ArraySegment<byte>(compressed ? result : job.Payload),
                                messageType: messageType,
                                endOfMessage: true,
                                compressed,
                                _transportCts.Token).ConfigureAwait(false);
                            // The job completes only after SendAsync returns; each catch branch
                            // below cancels or fails the job before leaving the loop.
                            job.TryComplete();
                        }
                        catch (OperationCanceledException)
                        {
                            Log.Info("ConnectionId " + _connectionId + ": Send cancelled");
                            job.TryCancel();
                            // A cancellation closes the socket gracefully and returns, so jobs
                            // still queued are not sent.
                            await CloseWebSocket(true).ConfigureAwait(false);
                            return;
                        }
                        catch (InvalidOperationException ex)
                        {
                            Log.Error("ConnectionId " + _connectionId + ": Send failed", ex);
                            var exc = new TransportException("Send failed", ex);
                            job.TryFail(exc);
                            throw exc;
                        }
                        catch (WebSocketException ex)
                        {
                            Log.Error("ConnectionId " + _connectionId + ": Send failed", ex);
                            var exc = new TransportException("Send failed", ex);
                            job.TryFail(exc);
                            await CloseWebSocket(false).ConfigureAwait(false);
                            throw exc;
                        }
                        catch (Exception ex)
                        {
                            /// This exception catch is needed only for .NET Core UWP version. 
                            /// Because it does not throw <see cref="WebSocketException"/> 
                            /// in *some* situations (like at the end of a NUnit test). It throws only IOException or ObjectDisposedException.
                            Log.Error("ConnectionId " + _connectionId + ": Send failed !!!UWP SPECIFIC BUG!!!", ex);
                            var exc = new TransportException("Send failed", ex);
                            job.TryFail(exc);
                            await CloseWebSocket(false).ConfigureAwait(false);
                            throw exc;
                        }
                    }
                }

                // Awaiting the reader's completion surfaces any error it carries before the socket
                // is closed gracefully.
                await _channel.Reader.Completion.ConfigureAwait(false);
                await CloseWebSocket(true).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                Log.Info("ConnectionId " + _connectionId + ": Send loop cancelled");
            }
            finally
            {
                Log.Info("ConnectionId " + _connectionId + ": Send loop stopped");
                // Every exit calls TriggerCancel(true), so the receive loop gets the delayed
                // cancel and _transportCts is canceled.
                TriggerCancel(true);
            }
        }

        /// <summary>
        /// The close is skipped for Closed or Aborted states, and the CompareExchange lets only the
        /// first caller issue CloseOutputAsync. The listed exception types are logged and
        /// swallowed. TriggerCancel runs in the finally block, even after the early return.
        /// </summary>
        private async Task CloseWebSocket(bool graceful)
        {
            try
            {
                var state = _webSocket.State;
                Log.Debug($"ConnectionId {_connectionId}: Closing WebSocket. State: {state}");
                if (state != WebSocketState.Closed && state != WebSocketState.Aborted)
                {
                    if (Interlocked.CompareExchange(ref _closeOutputCalled, 1, 0) != 0)
                    {
                        Log.Info("ConnectionId " + _connectionId + ": WebSocket.CloseOutputAsync already called. Skipping...");
                        return;
                    }

                    Log.Info($"ConnectionId {_connectionId}: Closing WebSocket. Current state {state}");
                    // CloseOutputAsync sends the close frame without waiting for the server's
                    // reply; the receive loop reads that reply, which is why a graceful close
                    // delays the receive cancel.
                    await _webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None).ConfigureAwait(false);
                }
                else
                {
                    Log.Debug("ConnectionId " + _connectionId + ": Closed already");
                }
            }
            catch (InvalidOperationException)
            {
                Log.Info("ConnectionId " + _connectionId + ": Socket already closed");
            }
            catch (IOException)
            {
                Log.Info("ConnectionId " + _connectionId + ": Socket already closed");
            }
            catch (OperationCanceledException)
            {
                Log.Info("ConnectionId " + _connectionId + ": Socket already closed");
            }
            catch (WebSocketException ex)
            {
                Log.Error("ConnectionId " + _connectionId + ": Closing webSocket failed", ex);
            }
            finally
            {
                TriggerCancel(graceful);
            }
        }

        /// <summary>
        /// When graceful, the receive loop may keep running for up to _receiveCancellationDelay
        /// (5000 ms by default); otherwise it is canceled immediately. Repeated graceful calls
        /// restart the timer, because CancelAfter replaces any pending delay. _transportCts is
        /// canceled in both cases.
        /// </summary>
        private void TriggerCancel(bool graceful)
        {
            if (graceful)
            {
                _receiveCts.CancelAfter(_receiveCancellationDelay);
            }
            else
            {
                _receiveCts.Cancel();
            }

            _transportCts.Cancel();
        }
    }
}
