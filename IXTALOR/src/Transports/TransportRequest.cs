using System;
using System.Collections.Generic;
using System.Net;

namespace IXTALOR.Transports
{
    /// <summary>
    /// Where and how a transport connects.
    /// </summary>
    public class TransportRequest
    {
        private readonly Uri _uri;

        public TransportRequest(Uri uri, IEnumerable<string> subProtocols, CompressionSettings compressionSettings,
            IWebProxy proxy = null)
        {
            _uri = uri;
            SubProtocols = subProtocols ?? Array.Empty<string>();
            CompressionSettings = compressionSettings ?? new CompressionSettings(false);
            Proxy = proxy;
        }

        public IEnumerable<string> SubProtocols { get; }
        public CompressionSettings CompressionSettings { get; }
        public IWebProxy Proxy { get; }

        public Uri GetUri()
        {
            return _uri;
        }
    }

    /// <summary>
    /// Whether permessage-deflate is offered, and which outgoing messages get compressed (all when
    /// no policy is given).
    /// </summary>
    public class CompressionSettings
    {
        public CompressionSettings(bool enabled, Func<byte[], bool> policy = null)
        {
            Enabled = enabled;
            Policy = policy;
        }

        public bool Enabled { get; }
        public Func<byte[], bool> Policy { get; }
    }
}
