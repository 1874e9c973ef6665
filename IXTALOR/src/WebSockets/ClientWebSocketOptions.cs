/*
 * Holds what a client socket takes into its opening handshake: cookies, keep-alive interval,
 * proxy, client certificates, and ordered lists of sub-protocols and extension parameters that
 * grow only through the Add methods. The lists are exposed read-only, while NegotiatedExtensions
 * is a writable collection that CustomClientWebSocket.ConnectAsync fills with the parameters the
 * server accepted.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace IXTALOR.WebSockets
{
    /// <summary>
    /// What a client asks for in the opening handshake, and the extension parameters the server
    /// agreed to.
    /// </summary>
    public interface IClientWebSocketOptions
    {
        CookieContainer Cookies { get; set; }
        TimeSpan KeepAliveInterval { get; set; }
        IWebProxy Proxy { get; set; }
        X509CertificateCollection ClientCertificates { get; set; }
        IReadOnlyList<string> SubProtocols { get; }
        IReadOnlyList<string> Extensions { get; }
        ICollection<string> NegotiatedExtensions { get; }

        void AddSubProtocol(string subProtocol);
        void AddExtension(string extension);
    }

    public class ClientWebSocketOptions : IClientWebSocketOptions
    {
        /// <summary>
        /// Backing lists for the read-only views below; the views are these same list objects, so
        /// they show later additions.
        /// </summary>
        private readonly List<string> _subProtocols = new List<string>();
        private readonly List<string> _extensions = new List<string>();

        public CookieContainer Cookies { get; set; } = new CookieContainer();
        public TimeSpan KeepAliveInterval { get; set; } = TimeSpan.FromSeconds(30);
        public IWebProxy Proxy { get; set; }
        public X509CertificateCollection ClientCertificates { get; set; } = new X509CertificateCollection();
        public IReadOnlyList<string> SubProtocols => _subProtocols;
        public IReadOnlyList<string> Extensions => _extensions;
        /// <summary>
        /// Starts empty and is only appended to; a connect adds entries without clearing earlier
        /// ones.
        /// </summary>
        public ICollection<string> NegotiatedExtensions { get; } = new List<string>();

        public void AddSubProtocol(string subProtocol)
        {
            // No check for null, empty or duplicate values; entries keep their order, and
            // HttpCommunicator joins them into the request header in that order.
            _subProtocols.Add(subProtocol);
        }

        public void AddExtension(string extension)
        {
            _extensions.Add(extension);
        }
    }
}
