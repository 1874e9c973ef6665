/*
 * Obtains or renews a socket session over HTTP. Authorize and ProlongSession each build a JSON
 * POST body through the injected formatter, then share one path: send with a freshly made
 * HttpClient, turn 401 and other non-success codes into distinct exceptions, deserialize the
 * reply, require a non-empty socketSession, and return the endpoint's WithSession result for that
 * id. The last non-null transports list from any reply is kept in TransportsSettings across calls.
 * Unexpected failures are logged and wrapped in AuthorizationFailedException, while 401,
 * cancellation and status-code failures propagate unchanged.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Dto;
using IXTALOR.Log;
using IXTALOR.Nucleus.Endpoint;

namespace IXTALOR.Authorization {
    public class AuthorizationService : IAuthorizationService {
        private static readonly Logger Log = LogManager.GetLogger("AuthorizationService");

        /// <summary>
        /// Called once per request, and GetHttpResponse disposes each client it gets, so the
        /// factory has to return a client that may be disposed after a single send.
        /// </summary>
        private readonly Func<HttpClient> _httpClientFactory;
        private readonly IDtoFormatter _dtoFormatter;

        /// <summary>
        /// Overwritten only when a reply includes transports; a reply without them keeps the
        /// earlier value, and it stays null until the first such reply.
        /// </summary>
        public TransportSettings[] TransportsSettings { get; private set; }

        public AuthorizationService(Func<HttpClient> httpClientFactory, IDtoFormatter dtoFormatter) {
            _httpClientFactory = httpClientFactory;
            _dtoFormatter = dtoFormatter;
        }

        public Task<IConnectionEndpoint> Authorize(IConnectionEndpoint endpoint, CancellationToken cancellationToken) {
            // Only the first authorization carries the access token; renewal sends client info and
            // extra params alone.
            var dto = new AuthDto(endpoint.AccessToken, endpoint.ClientInfo, endpoint.ExtraParams);
            var request = CreateHandshakeRequest(endpoint.AuthUri, dto);

            return PerformSessionObtainRequest("Authorization", request, endpoint, cancellationToken);
        }


        public Task<IConnectionEndpoint> ProlongSession(IConnectionEndpoint endpoint,
                                                        CancellationToken cancellationToken) {

            // Assigning Query replaces any query already on AuthUri, so socket_session becomes the
            // only query parameter.
            var uriBuilder = new UriBuilder(endpoint.AuthUri);
            uriBuilder.Query = "socket_session=" + endpoint.SessionId;

            var request = CreateHandshakeRequest(uriBuilder.Uri,
                                                 new ProlongDto(endpoint.ClientInfo, endpoint.ExtraParams));

            return PerformSessionObtainRequest("Session prolonging", request, endpoint, cancellationToken);
        }

        /// <summary>
        /// Both handshakes are POSTs whose UTF-8 JSON body comes from the injected formatter.
        /// </summary>
        private HttpRequestMessage CreateHandshakeRequest(Uri uri, object payload) {
            return new HttpRequestMessage(HttpMethod.Post, uri) {
                Content = new StringContent(_dtoFormatter.Serialize(payload), Encoding.UTF8, "application/json")
            };
        }

        private async Task<IConnectionEndpoint> PerformSessionObtainRequest(string processName,
                                                                            HttpRequestMessage request,
                                                                            IConnectionEndpoint endpoint,
                                                                            CancellationToken cancellationToken) {
            Log.Info("Start make request.");
            // Only scheme, host, port and path are logged, so the socket_session query value of a
            // renewal never reaches the debug log.
            Log.Debug($"{processName} via " +
                      request.RequestUri.GetComponents(UriComponents.SchemeAndServer | UriComponents.Path,
                                                       UriFormat.UriEscaped));
            try {
                var httpResponse = await GetHttpResponse(request, cancellationToken).ConfigureAwait(false);
                var responseString = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                var response = _dtoFormatter.Deserialize<AuthResponseDto>(responseString);

                // A reply that parses but has no session id counts as failure; this
                // InvalidDataException is caught below and wrapped into
                // AuthorizationFailedException.
                if (string.IsNullOrEmpty(response.socketSession)) {
                    throw new InvalidDataException("Bad response. Socket session is empty or null");
                }

                if (response.transports != null) {
                    TransportsSettings = response.transports;
                }

                var sessionId = response.socketSession;

                Log.Info("Make request successfully complete.");
                Log.Debug($"{processName} successfully complete.");

                return endpoint.WithSession(sessionId);
            } catch (UnauthorizedAccessException) {
                throw;
            } catch (OperationCanceledException) {
                Log.Info("Request cancelled.");
                Log.Debug($"{processName} cancelled");
                throw;
            } catch (AuthorizationUnsuccessStatusCodeException) {
                throw;
            } catch (Exception e) {
                Log.Error($"{processName} failed", e);
                throw new AuthorizationFailedException("Authorization request failed", e);
            }
        }

        private async Task<HttpResponseMessage> GetHttpResponse(HttpRequestMessage request,
                                                                CancellationToken cancellationToken) {
            // Checked before any client is created, so an already cancelled token does no network
            // work.
            cancellationToken.ThrowIfCancellationRequested();
            HttpResponseMessage httpResponse;
            // SendAsync uses the default completion option, which buffers the body before
            // returning, so the caller can still read the content after this client is disposed.
            using (HttpClient client = _httpClientFactory()) {
                httpResponse = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                // A send may finish after the token fires; this turns that late response into
                // cancellation instead of processing it.
                cancellationToken.ThrowIfCancellationRequested();

                // 401 is tested before the general success check so it surfaces as
                // UnauthorizedAccessException, not as the status-code exception.
                if (httpResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized) {
                    throw new UnauthorizedAccessException($"Request failed: {request.RequestUri}. " +
                                                          "Unauthorized access, credentials are invalid or expired");
                }

                // Any other code outside 200-299, e.g. 403 or 500, becomes
                // AuthorizationUnsuccessStatusCodeException.
                if (!httpResponse.IsSuccessStatusCode) {
                    throw new AuthorizationUnsuccessStatusCodeException(
                        $"Request failed: {request.RequestUri}. Status code: {httpResponse.StatusCode}");
                }
            }

            return httpResponse;
        }
    }
}
