/*
 * Declares the socket abstraction a WebSocket transport uses, together with a receive result that
 * also tells whether the payload is still deflated and an enum telling whether permessage-deflate
 * was negotiated. CustomClientWebSocket implements it over a System.Net.WebSockets socket and
 * reports every frame as already inflated.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.WebSockets
{
    /// <summary>
    /// CustomClientWebSocket reads None before connecting and when the server did not accept
    /// permessage-deflate.
    /// </summary>
    public enum WebSocketCompressionMode
    {
        None,
        Negotiated
    }

    /// <summary>
    /// A received frame; IsCompressed tells that its payload is still deflated.
    /// </summary>
    public class WebSocketFrameResult : WebSocketReceiveResult
    {
        public WebSocketFrameResult(int count, WebSocketMessageType messageType, bool endOfMessage, bool isCompressed,
            WebSocketCloseStatus? closeStatus = null, string closeStatusDescription = null)
            : base(count, messageType, endOfMessage, closeStatus, closeStatusDescription)
        {
            IsCompressed = isCompressed;
        }

        public bool IsCompressed { get; }
    }

    /// <summary>
    /// The client socket a WebSocket transport runs over.
    /// </summary>
    public interface IClientWebSocket : IDisposable
    {
        IClientWebSocketOptions Options { get; }
        WebSocketState State { get; }
        WebSocketCompressionMode CompressionMode { get; }

        Task ConnectAsync(Uri uri, CancellationToken cancellationToken);
        Task<WebSocketFrameResult> ExtReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken);
        /// <summary>
        /// With endOfMessage false the buffer is sent as one fragment of a longer message;
        /// compressed asks for this message to be deflated.
        /// </summary>
        Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, bool compressed,
            CancellationToken cancellationToken);
        Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string statusDescription,
            CancellationToken cancellationToken);
    }
}
