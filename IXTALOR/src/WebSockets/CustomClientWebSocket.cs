/*
 * Hands the opening of the connection to the connector, then keeps the System.Net.WebSockets
 * socket it returns and routes every receive, send and close to it. ConnectAsync must come first:
 * until it succeeds, State reads None and the other operations throw InvalidOperationException.
 * ConnectAsync also copies the accepted extension parameters into Options and sets CompressionMode
 * according to whether permessage-deflate is among them.
 */
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.WebSockets
{
    /// <summary>
    /// A client socket whose connection is opened by an IWebSocketConnector; frames then go through
    /// the System.Net.WebSockets socket it returns, which also does permessage-deflate.
    /// </summary>
    public class CustomClientWebSocket : IClientWebSocket
    {
        private readonly IWebSocketConnector _connector;
        /// <summary>
        /// Set once by ConnectAsync and never cleared, so a second connect throws even after the
        /// socket has closed or been disposed.
        /// </summary>
        private WebSocket _webSocket;

        public CustomClientWebSocket(IWebSocketConnector connector)
        {
            _connector = connector;
        }

        public IClientWebSocketOptions Options { get; } = new ClientWebSocketOptions();

        public WebSocketState State => _webSocket?.State ?? WebSocketState.None;

        public WebSocketCompressionMode CompressionMode { get; private set; }

        public async Task ConnectAsync(Uri uri, CancellationToken cancellationToken)
        {
            if (_webSocket != null)
            {
                throw new InvalidOperationException("The socket is already connected.");
            }

            // If the connector throws, the field stays null and ConnectAsync can be called again.
            var result = await _connector.Connect(uri, Options, cancellationToken).ConfigureAwait(false);
            _webSocket = result.WebSocket;
            // Appended rather than replaced, so these entries join whatever the collection already
            // held.
            foreach (var extension in result.Extensions)
            {
                Options.NegotiatedExtensions.Add(extension);
            }

            // Counts only if the exact name is in the flat list; a parameter such as
            // client_no_context_takeover on its own does not.
            CompressionMode = result.Extensions.Contains(WebSocketProtocol.PerMessageDeflate)
                ? WebSocketCompressionMode.Negotiated
                : WebSocketCompressionMode.None;
        }

        /// <summary>
        /// The socket inflates compressed messages itself, so frames are reported uncompressed.
        /// </summary>
        public async Task<WebSocketFrameResult> ExtReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken)
        {
            var result = await GetSocket().ReceiveAsync(buffer, cancellationToken).ConfigureAwait(false);
            // IsCompressed is always false; count, type, end flag and close details are passed
            // through from the inner result.
            return new WebSocketFrameResult(result.Count, result.MessageType, result.EndOfMessage, false,
                result.CloseStatus, result.CloseStatusDescription);
        }

        public Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, bool compressed,
            CancellationToken cancellationToken)
        {
            // compressed=false sets DisableCompression for this message, while true adds no flag
            // and leaves the choice to the socket's deflate setup.
            var flags = endOfMessage ? WebSocketMessageFlags.EndOfMessage : WebSocketMessageFlags.None;
            if (!compressed)
            {
                flags |= WebSocketMessageFlags.DisableCompression;
            }

            // The ValueTask is turned into a Task to fit the interface.
            return GetSocket().SendAsync(buffer, messageType, flags, cancellationToken).AsTask();
        }

        public Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken)
        {
            return GetSocket().CloseOutputAsync(closeStatus, statusDescription, cancellationToken);
        }

        public void Dispose()
        {
            // Does nothing before a connect; the field is not cleared, so later calls still reach
            // the disposed socket.
            _webSocket?.Dispose();
        }

        private WebSocket GetSocket()
        {
            return _webSocket ?? throw new InvalidOperationException("The socket is not connected.");
        }
    }
}
