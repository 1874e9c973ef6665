/*
 * Opens a client WebSocket over a raw TCP connection. It resolves the host, tries each address in
 * turn, optionally asks an HTTP proxy for a tunnel, optionally wraps the stream in TLS, then runs
 * the upgrade handshake through HttpCommunicator and wraps the final stream in a
 * WebSocketProtocol. Each stage reports its own kind of failure to the observer before rethrowing.
 * Because the stream owns the socket, disposing the stream on any failure also closes the
 * connection.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Runtime.ExceptionServices;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using static IXTALOR.WebSockets.Connectors.Standard.HttpCommunicator;

namespace IXTALOR.WebSockets.Connectors.Standard
{
    /// <summary>
    /// Connects to a WebSocket.
    /// </summary>
    public class DefaultWebSocketConnector : IWebSocketConnector
    {
        /// <summary>
        /// These are the only protocol versions the client offers when AuthenticateAsClientAsync
        /// negotiates TLS.
        /// </summary>
        private const SslProtocols AllowedSecurityProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

        /// <summary>
        /// The HTTP communication provider.
        /// </summary>
        private readonly HttpCommunicator _httpCommunicator;

        /// <summary>
        /// The observer.
        /// </summary>
        private readonly IWebSocketConnectorObserver _observer;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultWebSocketConnector"/> class.
        /// </summary>
        /// <param name="httpCommunicator">The HTTP communication provider.</param>
        /// <param name="observer">The observer.</param>
        public DefaultWebSocketConnector(HttpCommunicator httpCommunicator, IWebSocketConnectorObserver observer)
        {
            _httpCommunicator = httpCommunicator;
            _observer = observer;
        }

        /// <summary>
        /// Opens a new WebSocket.
        /// </summary>
        /// <param name="uri">The remote WebSocket URI.</param>
        /// <param name="options">Options to use.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Connection result.</returns>
        public async Task<WebSocketConnectResult> Connect(Uri uri, IClientWebSocketOptions options, CancellationToken cancellationToken)
        {
            var viaProxy = options.Proxy != null && !options.Proxy.IsBypassed(uri);
            // Uri.Scheme is lowercase, so only wss selects TLS; ws and any other scheme stay
            // unencrypted.
            var secure = uri.Scheme == "wss";
            var connectUri = viaProxy ? options.Proxy.GetProxy(uri) : uri;

            // Connect
            var socket = await this.ConnectInternal(connectUri.Host, connectUri.Port, cancellationToken).ConfigureAwait(false);
            // Passing true makes the stream own the socket, so the final catch only needs to
            // dispose the stream.
            System.IO.Stream stream = new NetworkStream(socket, true);
            try
            {
                // Negotiate tunnel if we are using a proxy
                if (viaProxy)
                {
                    try
                    {
                        // The tunnel is set up on the plain stream before TLS, so the TLS session
                        // runs end to end with the target host through the proxy.
                        await _httpCommunicator.EstablishTunnel(uri, stream, cancellationToken).ConfigureAwait(false);
                    }
                    catch (WebSocketException)
                    {
                        // A WebSocketException passes through without being reported; any other
                        // exception is reported as TunnelInitialization first.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _observer.Error(WebSocketConnectError.TunnelInitialization, uri.ToString(), ex);
                        throw;
                    }
                }

                // Negotiate SSL if we were requested to use SSL
                if (secure)
                {
                    try
                    {
                        var sslStream = new SslStream(stream);
                        // The server certificate is checked against uri.Host rather than the proxy
                        // host, and passing false skips the revocation check.
                        await sslStream.AuthenticateAsClientAsync(uri.Host, options.ClientCertificates, AllowedSecurityProtocols, false).ConfigureAwait(false);
                        // The stream is swapped only after authentication succeeds, so the
                        // handshake and protocol run over TLS.
                        stream = sslStream;
                    }
                    catch (Exception ex)
                    {
                        _observer.Error(WebSocketConnectError.TlsNegotiationError, uri.ToString(), ex);
                        throw;
                    }
                }

                // Negotiate the websocket handshake
                HandshakeResponse handShakeResult;
                try
                {
                    // The handshake runs over whichever stream is current: plain, or wrapped in
                    // TLS.
                    handShakeResult = await _httpCommunicator.Handshake(uri, stream, options, cancellationToken).ConfigureAwait(false);
                }
                catch (WebSocketException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    _observer.Error(WebSocketConnectError.HandshakeError, uri.ToString(), ex);
                    throw;
                }

                // The negotiated extensions go both to the protocol and to the result returned to
                // the caller.
                return new WebSocketConnectResult(WebSocketProtocol.CreateFromStream(stream, false, handShakeResult.Subprotocol, handShakeResult.Extensions, options.KeepAliveInterval), handShakeResult.Extensions);
            }
            catch
            {
                // Any failure, including cancellation, disposes the stream and with it the socket.
                // On success, the stream goes into the returned protocol.
                stream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Open a socket connection with the specified host and port
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The socket.</returns>
        private async Task<Socket> ConnectInternal(string host, int port, CancellationToken cancellationToken)
        {
            // The cancellation token is not passed to the DNS lookup.
            var addresses = await Dns.GetHostAddressesAsync(host).ConfigureAwait(false);
            ExceptionDispatchInfo lastError = null;

            // Certain hosts accepts requests only from specific IP. We must choose the correct IP for host we have.
            foreach (var address in addresses)
            {
                // NoDelay turns off Nagle batching, so small frames are sent at once.
                var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                try
                {
                    // On cancellation the socket is disposed, which aborts ConnectAsync. Disposing
                    // the registration afterwards stops a later cancel from closing the returned
                    // socket.
                    using (cancellationToken.Register(s => ((Socket)s).Dispose(), socket))
                    {
                        try
                        {
                            await socket.ConnectAsync(address, port).ConfigureAwait(false);
                        }
                        catch (ObjectDisposedException ex) when (cancellationToken.IsCancellationRequested)
                        {
                            throw new OperationCanceledException("Operation canceled", ex, cancellationToken);
                        }
                    }
                    // This catches a cancel that arrives just after the connect finishes, so the
                    // method throws instead of returning.
                    cancellationToken.ThrowIfCancellationRequested();

                    return socket;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends the loop at once; no further addresses are tried and
                    // nothing is reported.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is reported for this address, its socket is disposed and
                    // the next address is tried, keeping the latest error.
                    _observer.Error(WebSocketConnectError.SocketConnectionError, $"{address}:{port}", ex);
                    socket.Dispose();
                    lastError = ExceptionDispatchInfo.Capture(ex);
                }
            }

            // Rethrows the last address's failure with its original stack trace. If DNS returned
            // no addresses, lastError is null and the generic exception below is thrown instead.
            lastError?.Throw();
            throw new WebSocketException("Unable to connect to the remote server");
        }
    }
}
