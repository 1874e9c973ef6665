/*
 * Writes HTTP/1.1 request heads as ASCII onto a stream the caller has already opened, then reads
 * the reply head back and leaves any bytes after it on the stream. EstablishTunnel sends a CONNECT
 * for the target host and port and accepts any 2xx reply. Handshake sends the upgrade request and
 * checks the 101 status, the accept key and the chosen sub-protocol, then stores cookies and
 * returns the extension parameters as one flat list. Both methods report each failure to the
 * observer before they throw WebSocketException, and cancellation passes through unwrapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.WebSockets.Connectors.Standard
{
    /// <summary>
    /// Speaks the HTTP/1.1 part of a WebSocket connection over an open stream: the CONNECT request
    /// of a proxy tunnel and the opening handshake (RFC 6455, section 4).
    /// </summary>
    public class HttpCommunicator
    {
        /// <summary>
        /// The fixed GUID that RFC 6455 appends to the client key; the server's
        /// Sec-WebSocket-Accept must be the Base64 SHA-1 of the key followed by this value.
        /// </summary>
        private const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        /// <summary>
        /// Told about every failure before the matching exception is thrown.
        /// </summary>
        private readonly IHttpCommunicatorObserver _observer;

        public HttpCommunicator(IHttpCommunicatorObserver observer)
        {
            _observer = observer;
        }

        /// <summary>
        /// Asks the proxy at the other end of the stream for a tunnel to the host of the URI.
        /// </summary>
        public async Task EstablishTunnel(Uri uri, Stream stream, CancellationToken cancellationToken)
        {
            // Uri.Port gives the explicit port or the scheme default, so the authority always
            // carries a port.
            var authority = $"{uri.Host}:{uri.Port}";
            var request = $"CONNECT {authority} HTTP/1.1\r\nHost: {authority}\r\n\r\n";

            HttpResponseHead response;
            // Write or read failures, including a peer that closes early or a malformed status
            // line, are reported as RequestFailed and wrapped; the filter lets
            // OperationCanceledException reach the caller as it is.
            try
            {
                await WriteAsync(stream, request, cancellationToken).ConfigureAwait(false);
                response = await ReadResponseHeadAsync(stream, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                _observer.TunnelError(HttpTunnelError.RequestFailed, authority, ex);
                throw new WebSocketException("Proxy tunnel request failed", ex);
            }

            // Any 2xx status accepts the tunnel, and the reply's headers are not looked at.
            if (response.StatusCode < 200 || response.StatusCode > 299)
            {
                _observer.TunnelError(HttpTunnelError.UnsuccessfulStatusCode, response.StatusLine);
                throw new WebSocketException("Proxy refused the tunnel: " + response.StatusLine);
            }
        }

        /// <summary>
        /// Sends the upgrade request and checks the server's answer: status 101, the accept key
        /// and a sub-protocol out of those asked for.
        /// </summary>
        public async Task<HandshakeResponse> Handshake(Uri uri, Stream stream, IClientWebSocketOptions options,
            CancellationToken cancellationToken)
        {
            // Sixteen GUID bytes in Base64 make the 24-character nonce that the accept check below
            // is computed from.
            var key = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            // Same host, port and path under an HTTP scheme, so the cookie container matches
            // cookies for that site; every scheme other than wss maps to http.
            var httpUri = new UriBuilder(uri) {Scheme = uri.Scheme == "wss" ? "https" : "http"}.Uri;

            var request = new StringBuilder();
            request.Append($"GET {uri.PathAndQuery} HTTP/1.1\r\n");
            request.Append($"Host: {uri.Authority}\r\n");
            request.Append("Upgrade: websocket\r\nConnection: Upgrade\r\n");
            request.Append($"Sec-WebSocket-Key: {key}\r\nSec-WebSocket-Version: 13\r\n");
            // If no sub-protocols are asked for, the header is left out, and then any sub-protocol
            // in the reply fails the check below.
            if (options.SubProtocols.Count > 0)
            {
                request.Append($"Sec-WebSocket-Protocol: {string.Join(", ", options.SubProtocols)}\r\n");
            }

            if (options.Extensions.Count > 0)
            {
                // All entries go into a single header joined by "; ", so they read as one offer
                // with parameters, e.g. ["permessage-deflate", "client_max_window_bits"] is sent
                // as "permessage-deflate; client_max_window_bits".
                request.Append($"Sec-WebSocket-Extensions: {string.Join("; ", options.Extensions)}\r\n");
            }

            // With a null container there is no Cookie header, and Set-Cookie values in the reply
            // are dropped.
            var cookies = options.Cookies?.GetCookieHeader(httpUri);
            if (!string.IsNullOrEmpty(cookies))
            {
                request.Append($"Cookie: {cookies}\r\n");
            }

            // The empty line ends the head; the reply is read only after it has been written.
            request.Append("\r\n");

            HttpResponseHead response;
            try
            {
                await WriteAsync(stream, request.ToString(), cancellationToken).ConfigureAwait(false);
                response = await ReadResponseHeadAsync(stream, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                _observer.HandshakeError(HttpHandshakeError.RequestFailed, uri.ToString(), ex);
                throw new WebSocketException("Handshake request failed", ex);
            }

            // Only 101 means the upgrade happened; a 200 or a redirect is refused as well.
            if (response.StatusCode != 101)
            {
                _observer.HandshakeError(HttpHandshakeError.UnsuccessfulStatusCode, response.StatusLine);
                throw new WebSocketException("Handshake refused: " + response.StatusLine);
            }

            string expectedAccept;
            using (var sha1 = SHA1.Create())
            {
                // The comparison below is ordinal, so a missing header, which Get returns as null,
                // fails it.
                expectedAccept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + WebSocketGuid)));
            }

            if (response.Get("Sec-WebSocket-Accept") != expectedAccept)
            {
                _observer.HandshakeError(HttpHandshakeError.InvalidAcceptKey, response.Get("Sec-WebSocket-Accept"));
                throw new WebSocketException("Handshake answered with a wrong accept key");
            }

            var subProtocol = response.Get("Sec-WebSocket-Protocol");
            // A reply without the header is accepted even when sub-protocols were asked for; a
            // value that is present must equal one of them exactly, with case counting.
            if (subProtocol != null && !options.SubProtocols.Contains(subProtocol))
            {
                _observer.HandshakeError(HttpHandshakeError.UnexpectedSubProtocol, subProtocol);
                throw new WebSocketException("Handshake answered with a sub-protocol not asked for: " + subProtocol);
            }

            // Each Set-Cookie header is stored on its own, against the HTTP form of the URI.
            foreach (var setCookie in response.GetAll("Set-Cookie"))
            {
                options.Cookies?.SetCookies(httpUri, setCookie);
            }

            // Every header value is cut at both ',' and ';' and trimmed, which gives one flat list
            // of names and parameters, e.g. "permessage-deflate; server_no_context_takeover"
            // becomes ["permessage-deflate", "server_no_context_takeover"]; WebSocketProtocol
            // reads this list.
            var extensions = response.GetAll("Sec-WebSocket-Extensions")
                .SelectMany(v => v.Split(',', ';'))
                .Select(v => v.Trim())
                .Where(v => v.Length > 0)
                .ToList();

            // subProtocol is null when the server named none.
            return new HandshakeResponse(subProtocol, extensions);
        }

        private static Task WriteAsync(Stream stream, string text, CancellationToken cancellationToken)
        {
            // Encoding.ASCII turns characters outside ASCII into '?', so header values are only
            // sent intact if they are ASCII.
            var bytes = Encoding.ASCII.GetBytes(text);
            return stream.WriteAsync(bytes, 0, bytes.Length, cancellationToken);
        }

        /// <summary>
        /// Reads byte by byte up to the empty line, so nothing after the head is taken from the
        /// stream.
        /// </summary>
        private static async Task<HttpResponseHead> ReadResponseHeadAsync(Stream stream, CancellationToken cancellationToken)
        {
            var lines = new List<string>();
            var line = new StringBuilder();
            var one = new byte[1];
            while (true)
            {
                // A zero-byte read means the peer closed before the blank line; callers wrap the
                // EndOfStreamException as RequestFailed.
                if (await stream.ReadAsync(one, 0, 1, cancellationToken).ConfigureAwait(false) == 0)
                {
                    throw new EndOfStreamException("Connection closed during the HTTP response head");
                }

                // CR bytes are dropped and LF ends a line, so both CRLF and bare LF endings are
                // read; each byte becomes one char.
                if (one[0] != '\n')
                {
                    if (one[0] != '\r') line.Append((char)one[0]);
                    continue;
                }

                // An empty line, the second CRLF of CRLF CRLF, ends the head.
                if (line.Length == 0)
                {
                    break;
                }

                lines.Add(line.ToString());
                line.Clear();
            }

            // The status line needs at least two space-separated parts, the first starting with
            // "HTTP/" and the second an integer, e.g. "HTTP/1.1 101 Switching Protocols" gives
            // 101.
            var statusParts = lines[0].Split(' ');
            if (statusParts.Length < 2 || !statusParts[0].StartsWith("HTTP/") || !int.TryParse(statusParts[1], out var status))
            {
                throw new InvalidDataException("Malformed HTTP status line: " + lines[0]);
            }

            // Each line is split at its first colon only, so values that contain colons stay
            // whole; lines without a colon are dropped, and repeated headers are all kept in
            // arrival order.
            var headers = lines.Skip(1)
                .Select(l => l.Split(new[] {':'}, 2))
                .Where(p => p.Length == 2)
                .Select(p => new KeyValuePair<string, string>(p[0].Trim(), p[1].Trim()))
                .ToList();

            return new HttpResponseHead(lines[0], status, headers);
        }

        /// <summary>
        /// Keeps the raw status line for error messages next to the parsed code.
        /// </summary>
        private sealed class HttpResponseHead
        {
            private readonly List<KeyValuePair<string, string>> _headers;

            public HttpResponseHead(string statusLine, int statusCode, List<KeyValuePair<string, string>> headers)
            {
                StatusLine = statusLine;
                StatusCode = statusCode;
                _headers = headers;
            }

            public string StatusLine { get; }
            public int StatusCode { get; }

            /// <summary>
            /// Names are compared ignoring case, as HTTP header names are; GetAll yields every
            /// occurrence in order, and Get yields the first or null.
            /// </summary>
            public IEnumerable<string> GetAll(string name) =>
                _headers.Where(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Select(h => h.Value);

            public string Get(string name) => GetAll(name).FirstOrDefault();
        }

        /// <summary>
        /// The sub-protocol and extension parameters the server chose.
        /// </summary>
        public sealed class HandshakeResponse
        {
            public HandshakeResponse(string subprotocol, IReadOnlyCollection<string> extensions)
            {
                Subprotocol = subprotocol;
                Extensions = extensions;
            }

            public string Subprotocol { get; }
            public IReadOnlyCollection<string> Extensions { get; }
        }
    }
}
