/*
 * Declares the connector contract and its result, along with error enums and observer interfaces
 * through which each connection stage reports a failure before it throws. The result carries the
 * open socket and the flat list of extension names and parameters; CustomClientWebSocket copies
 * that list into the options and looks in it for permessage-deflate.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.WebSockets
{
    /// <summary>
    /// Opens the connection of a client socket: TCP, proxy tunnel, TLS and the opening handshake.
    /// </summary>
    public interface IWebSocketConnector
    {
        Task<WebSocketConnectResult> Connect(Uri uri, IClientWebSocketOptions options, CancellationToken cancellationToken);
    }

    /// <summary>
    /// An open socket with the extension parameters the server accepted.
    /// </summary>
    public class WebSocketConnectResult
    {
        public WebSocketConnectResult(WebSocket webSocket, IReadOnlyCollection<string> extensions)
        {
            WebSocket = webSocket;
            // A null list becomes an empty array, so callers can enumerate it and call Contains
            // without checking for null.
            Extensions = extensions ?? Array.Empty<string>();
        }

        public WebSocket WebSocket { get; }
        public IReadOnlyCollection<string> Extensions { get; }
    }

    public enum WebSocketConnectError
    {
        SocketConnectionError,
        TunnelInitialization,
        TlsNegotiationError,
        HandshakeError
    }

    public interface IWebSocketConnectorObserver
    {
        /// <summary>
        /// The message and the exception are optional; the stage that failed fills in whatever it
        /// has.
        /// </summary>
        void Error(WebSocketConnectError error, string message = null, Exception e = null);
    }

    public enum HttpTunnelError
    {
        RequestFailed,
        UnsuccessfulStatusCode
    }

    public enum HttpHandshakeError
    {
        RequestFailed,
        UnsuccessfulStatusCode,
        InvalidAcceptKey,
        UnexpectedSubProtocol
    }

    public interface IHttpCommunicatorObserver
    {
        /// <summary>
        /// HttpCommunicator passes the host:port, the status line, the accept value, the
        /// sub-protocol or the URI as message, and the exception only when a request failed.
        /// </summary>
        void TunnelError(HttpTunnelError error, string message = null, Exception e = null);
        void HandshakeError(HttpHandshakeError error, string message = null, Exception e = null);
    }
}
