using System;
using System.Collections.Generic;
using System.Net;
using IXTALOR.Transports;

namespace IXTALOR {
    /// <summary>
    /// Everything a connection needs to open its transport and start its protocol.
    /// </summary>
    public class ConnectionRequest {
        public Uri Uri { get; set; }
        public string SessionId { get; set; }
        public string Destination { get; set; }
        public TransportType TransportType { get; set; }
        public TransferMode TransferMode { get; set; }
        public IEnumerable<string> SubProtocols { get; set; }
        public CompressionSettings CompressionSettings { get; set; }
        public IWebProxy Proxy { get; set; }
        public int SendHeartbeatIntervalMs { get; set; }
        public int ReceiveHeartbeatIntervalMs { get; set; }
        public int HeartbeatCheckMs { get; set; } = 100;
        public float HeartbeatTolerance { get; set; } = 1f;

        public TransportRequest ToTransportRequest() {
            return new TransportRequest(Uri, SubProtocols, CompressionSettings, Proxy);
        }

        public override string ToString() {
            // The session id is left out, so it does not reach the logs.
            return $"ConnectionRequest(uri={Uri?.GetLeftPart(UriPartial.Path)}, destination={Destination}, " +
                   $"transport={TransportType}, mode={TransferMode})";
        }
    }
}
