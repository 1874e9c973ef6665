/*
 * Describes a server connection: base URI, derived auth URI, one credential (access token or
 * session id), destination, extra params, client info and optional proxy. The public constructor
 * validates its inputs, normalizes the address into an http or https URI and joins the auth path
 * onto it. The With methods return new instances instead of changing this one; WithSession swaps
 * the token for a session id while keeping both URIs, whereas WithAddress rebuilds them from a new
 * address.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IXTALOR.Nucleus.Endpoint {
    public class DefaultConnectionEndpoint : IConnectionEndpoint {
        /// <summary>
        /// Kept so WithAddress can rebuild AuthUri for a new address.
        /// </summary>
        private readonly string _authPath;

        public DefaultConnectionEndpoint(string address, string accessToken, string sessionId, string destination,
                                         string authPath, Dictionary<string, string> extraParams = null) {
            if (address == null) {
                throw new ArgumentNullException("address");
            }

            // Exactly one of accessToken and sessionId has to be non-null; these two checks reject
            // both the none and the both cases.
            if (accessToken == null && sessionId == null) {
                throw new ArgumentException(
                    "Only one of the arguments \"accessToken\" or \"sessionId\" must be null, not both");
            }

            if (accessToken != null && sessionId != null) {
                throw new ArgumentException(
                    "Expected only of the parameters specified: accessToken or sessionId");
            }

            if (destination == null) {
                throw new ArgumentNullException("destination");
            }

            if (authPath == null) {
                throw new ArgumentNullException("authPath");
            }

            // ClientInfo and the proxy fields stay at their defaults here; WithClientInfo,
            // WithProxy or WithAddress supply them later.
            Uri = ParseUri(address);
            AuthUri = CreateAuthUri(Uri, authPath);
            Destination = destination;
            AccessToken = accessToken;
            SessionId = sessionId;
            ExtraParams = extraParams;
            _authPath = authPath;
        }

        /// <summary>
        /// Copying constructor for the With methods; it skips validation and parsing, so the
        /// existing URIs carry over unchanged.
        /// </summary>
        private DefaultConnectionEndpoint(Uri uri, Uri authUri, string accessToken, string sessionId,
                                          string destination, string authPath,
                                          Dictionary<string, string> extraParams,
                                          Dto.ClientInfo clientInfo,
                                          string proxyHost, int proxyPort) {
            Uri = uri;
            AuthUri = authUri;
            AccessToken = accessToken;
            SessionId = sessionId;
            Destination = destination;
            _authPath = authPath;
            ExtraParams = extraParams;
            ClientInfo = clientInfo;
            ProxyHost = proxyHost;
            ProxyPort = proxyPort;
        }

        public string Host {
            get { return Uri.Host; }
        }

        public bool Secure {
            // An exact comparison is enough because Uri scheme names are lower case and ParseUri
            // lower-cases the whole address first.
            get { return "https".Equals(Uri.Scheme); }
        }

        public string Destination { get; }
        public string SessionId { get; }
        public string AccessToken { get; }
        public Uri AuthUri { get; }
        public Uri Uri { get; }
        public Dictionary<string, string> ExtraParams { get; }

        public string ProxyHost { get; private set; }

        public int ProxyPort { get; private set; }

        /// <summary>
        /// A proxy counts only with a non-empty host and a port other than -1; e.g. WithProxy("h",
        /// -1) gives no proxy, while a host with port 0 does.
        /// </summary>
        public bool HasProxy => !string.IsNullOrEmpty(ProxyHost) && ProxyPort != -1;

        public Dto.ClientInfo ClientInfo { get; private set; }

        public IConnectionEndpoint WithSession(string sessionId) {
            // A null or unchanged id returns this same instance; otherwise the copy drops the
            // access token, keeping the one-credential rule of the public constructor.
            if (sessionId == null || sessionId == SessionId) {
                return this;
            }

            return new DefaultConnectionEndpoint(Uri, AuthUri, null, sessionId, Destination, _authPath,
                                                 ExtraParams, ClientInfo, ProxyHost, ProxyPort);
        }

        public IConnectionEndpoint WithAddress(string address, string sessionId) {
            // Goes through the validating constructor so the address is parsed and AuthUri
            // rebuilt; because no access token is passed, a null sessionId throws
            // ArgumentException there.
            return new DefaultConnectionEndpoint(address, null, sessionId, Destination, _authPath, ExtraParams) {
                ClientInfo = ClientInfo,
                ProxyHost = ProxyHost,
                ProxyPort = ProxyPort
            };
        }

        /// <summary>
        /// Not part of IConnectionEndpoint, so setting client info requires the concrete type.
        /// </summary>
        public IConnectionEndpoint WithClientInfo(Dto.ClientInfo clientInfo) {
            return new DefaultConnectionEndpoint(Uri, AuthUri, AccessToken, SessionId, Destination, _authPath,
                                                 ExtraParams, clientInfo, ProxyHost, ProxyPort);
        }

        public IConnectionEndpoint WithProxy(string host, int port) {
            return new DefaultConnectionEndpoint(Uri, AuthUri, AccessToken, SessionId, Destination, _authPath,
                                                 ExtraParams, ClientInfo, host, port);
        }

        public override string ToString() {
            return string.Format("[{0}(uri={1}, authUri={2}, accessToken={3}, sessionId={4}, destination={5}, " +
                                 "extraParams={6}, clientInfo={7}, proxy=[host={8}, port={9}]]",
                                 nameof(DefaultConnectionEndpoint), Uri, AuthUri, AccessToken, SessionId, Destination,
                                 ExtraParams, ClientInfo, ProxyHost, ProxyPort);
        }

        private static Uri ParseUri(string address) {
            // The whole address, path included, is lower-cased before parsing, so the resulting
            // path is lower case too.
            var lowerCaseAddress = address.ToLowerInvariant();

            var schemes = lowerCaseAddress.Split(new[] {"://"}, StringSplitOptions.None);
            string scheme = null;

            if (schemes.Length > 2) {
                throw new ArgumentException("Invalid address");
            }

            if (schemes.Length == 2) {
                scheme = schemes[0];
                if (!"http".Equals(scheme) && !"https".Equals(scheme)) {
                    throw new ArgumentException("Invalid scheme: " + scheme);
                }
            }

            // Addresses without a scheme are parsed as http.
            Uri uri = new Uri(scheme == null ? "http://" + lowerCaseAddress : lowerCaseAddress);

            if (uri.Port == 443 && scheme == null) {
                uri = new Uri("https://" + lowerCaseAddress);
            }

            return uri;
        }

        private static Uri CreateAuthUri(Uri uri, string authPath) {
            var uriBuilder = new UriBuilder(uri);
            // Joins the base path and auth path with a slash, then collapses repeated slashes:
            // base "/" with "/auth" gives "///auth", normalized to "/auth".
            uriBuilder.Path = NormalizePath(uriBuilder.Path + "/" + authPath);

            return uriBuilder.Uri;
        }

        /// <summary>
        /// Keeps only the first slash of each run by counting consecutive slashes.
        /// </summary>
        private static string NormalizePath(string path) {
            var sb = new StringBuilder();
            var slashCount = 0;
            for (int i = 0; i < path.Length; i++) {
                var ch = path[i];

                if ('/'.Equals(ch)) {
                    slashCount++;
                } else {
                    slashCount = 0;
                }

                // A character is kept while the run count is below 2, so "/a//b" becomes "/a/b"
                // and letters reset the count.
                if (slashCount < 2) {
                    sb.Append(ch);
                }
            }

            return sb.ToString();
        }
    }
}
