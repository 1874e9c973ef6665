/*
 * Builds IXTALOR transports on request. The Unknown type gives a WebSocket transport over a new
 * CustomClientWebSocket, LongPolling gives a long-polling transport, and any other type throws.
 * The WebSocket receive cancellation delay is read once from dynamic config at construction.
 */
using System;
using DynamicConfig;
using IXTALOR;
using IXTALOR.Transports;
using IXTALOR.WebSockets;

namespace BB.App.Ixtalor
{
    public class XplatTransportFactory : ITransportFactory
    {
        private readonly IWebSocketConnector _webSocketConnector;
        private readonly TimeSpan _webSocketReceiveCancellationDelay;


        public XplatTransportFactory(IWebSocketConnector webSocketConnector, IDynamicConfig dynamicConfig)
        {
            _webSocketConnector = webSocketConnector;
            // The config value is in milliseconds (500 becomes 0.5 s) and is stored here, so later
            // config changes do not reach transports created afterwards.
            _webSocketReceiveCancellationDelay = TimeSpan.FromMilliseconds(dynamicConfig.Get<int>("ixtalor:web_socket_receive_cancellation_delay_ms"));
        }

        public ITransport CreateTransport(TransportType preferredTransportType, ISessionStorage sessionStorage)
        {
            switch (preferredTransportType)
            {
                // Unknown is served by WebSocket; every call gets its own socket wrapper, while
                // all wrappers share the single connector.
                case TransportType.Unknown:
                    var customClientWebSocket = new CustomClientWebSocket(_webSocketConnector);
                    return new WebSocketTransport(customClientWebSocket, sessionStorage, _webSocketReceiveCancellationDelay);
                    
                case TransportType.LongPolling:
                    return new LongPollingTransport(sessionStorage);

                // Any value besides Unknown and LongPolling throws, including values added to the
                // enum later.
                default:
                    throw new ArgumentOutOfRangeException(nameof(preferredTransportType), preferredTransportType, null);
            }
        }
    }
}
