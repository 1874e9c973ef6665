/*
 * Supplies the client library's pluggable parts for the tests: Newtonsoft.Json behind
 * IDtoFormatter, a WebSocket transport factory, and an observer that turns each report into a
 * short text event. Tests assert on these strings, so their "Kind Reason" shape, such as
 * "Reconnect NetworkLost", is what the assertions match against.
 */
using System;
using System.Collections.Concurrent;
using IXTALOR.Matching;
using IXTALOR.Transports;
using IXTALOR.WebSockets;
using IXTALOR.WebSockets.Connectors.Standard;
using Newtonsoft.Json;

namespace IXTALOR.Tests
{
    // The parts the game's composition hands to the library (formatter, transport factory, observers).
    internal sealed class JsonFormatter : IDtoFormatter
    {
        public string Serialize(object value) => JsonConvert.SerializeObject(value);

        /// <summary>
        /// Any Newtonsoft failure, such as a malformed body, is rethrown as DtoFormatterException
        /// with the original as the inner exception, so callers handle only that one type.
        /// </summary>
        public T Deserialize<T>(string value)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(value);
            }
            catch (Exception e)
            {
                throw new DtoFormatterException("Failed to deserialize", e);
            }
        }
    }

    internal sealed class WebSocketTransportFactory : ITransportFactory
    {
        /// <summary>
        /// preferredTransportType is ignored and a WebSocket transport is always returned; each
        /// transport gets its own Observer, so connector and handshake errors never reach the
        /// Events tests assert on.
        /// </summary>
        public ITransport CreateTransport(TransportType preferredTransportType, ISessionStorage sessionStorage)
        {
            var observer = new Observer();
            var connector = new DefaultWebSocketConnector(new HttpCommunicator(observer), observer);
            return new WebSocketTransport(new CustomClientWebSocket(connector), sessionStorage, TimeSpan.FromMilliseconds(500));
        }
    }

    internal sealed class Observer : IConnectionObserver, IDeliveryObserver, IMessagingMatchingApiObserver, IMatchingApiObserver,
        IWebSocketConnectorObserver, IHttpCommunicatorObserver
    {
        /// <summary>
        /// A concurrent queue, because client callbacks arrive on other threads while the test
        /// reads Events.
        /// </summary>
        public ConcurrentQueue<string> Events { get; } = new ConcurrentQueue<string>();

        public void Reconnect(ReconnectReason reason, string message = null, Exception e = null) => Events.Enqueue($"Reconnect {reason}");
        public void ReconnectFailed(ReconnectReason reason, ReconnectErrorReason errorReason, string message = null, Exception e = null) => Events.Enqueue($"ReconnectFailed {errorReason}");
        public void ErrorOccurred(ErrorReason reason, string message = null, Exception e = null) => Events.Enqueue($"Error {reason}");
        public void DeliveryError(DeliveryErrorReason reason, string message = null, Exception e = null) => Events.Enqueue($"DeliveryError {reason}");
        public void Terminated(string message = null, Exception e = null) => Events.Enqueue("Terminated");
        public void Error(MessagingMatchingApiError error, string message = null, Exception e = null) => Events.Enqueue($"Match {error}");
        /// <summary>
        /// Both matching APIs log as "Match ...", so an assertion cannot tell which API reported.
        /// </summary>
        public void Error(MatchingApiError error, string message = null, Exception e = null) => Events.Enqueue($"Match {error}");
        public void Error(WebSocketConnectError error, string message = null, Exception e = null) => Events.Enqueue($"Connect {error}");
        public void TunnelError(HttpTunnelError error, string message = null, Exception e = null) => Events.Enqueue($"Tunnel {error}");
        public void HandshakeError(HttpHandshakeError error, string message = null, Exception e = null) => Events.Enqueue($"Handshake {error}");
    }
}
