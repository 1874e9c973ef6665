/*
 * Sends one HTTP call described by an RpcAddress and turns the failures it catches into an
 * ApiResponse instead of letting them escape. MakeRawRequestAsync forwards to
 * MakeSafeRequestInternalAsync. That method resolves the URI, puts the request object in the query
 * string or the body, and sends it on a fresh HttpClient. It then passes the body to the address's
 * ServerCommunicator for deserialization and error-code checks. Each stage reports to IApiLogger,
 * and the failure branches also publish an event to the event stream. Dispose cancels a shared
 * token, which ends sends in flight and makes later calls return at once without sending.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using ApiCommunication.Logger;
using ApiCommunication.Network;
using BB;
using BB.ApiCommunication;
using Core;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Exceptions;
using Telrania.Http.Request;
using Core.Network;
using EventStream;
using HttpMethod = System.Net.Http.HttpMethod;
using HttpResponseHeaders = Core.Http.HttpResponseHeaders;

namespace ApiCommunication.API.Infra
{
    public class ApiRequestManager : IApiRequestManager
    {
        /// <summary>
        /// Shared by all instances; it writes per-request trace lines and the warnings from the
        /// failure branches.
        /// </summary>
        private static readonly XLog.Logger HttpLog = XLog.LogManager.Default.GetLogger("HttpService");

        private readonly IDtoFormatter _dtoFormatter;
        private readonly IApiUriResolver _uriResolver;
        private readonly IApiLogger _apiLogger;
        private readonly IHttpClientConfigurator _httpClientConfigurator;
        private readonly Func<HttpClient> _createClient;
        private readonly IHttpResponseHeadersProvider _httpResponseHeadersProvider;
        private readonly IEventStream _eventStream;
        /// <summary>
        /// Cancelled only by Dispose; its token is linked into every send, so disposal aborts
        /// requests still in flight.
        /// </summary>
        private readonly CancellationTokenSource _cts;
        private readonly CancellationToken _disposeToken;
        /// <summary>
        /// Used when the address gives no allowed codes, so Array.IndexOf below never receives
        /// null.
        /// </summary>
        private static readonly long[] EmptyErrorCodes = new long[0];
        /// <summary>
        /// Static, so numbers are unique across all instances; it is only incremented through
        /// Interlocked, so concurrent requests never share a number.
        /// </summary>
        private static int _requestCounter;

        public ApiRequestManager(
            IDtoFormatter dtoFormatter,
            IApiUriResolver uriResolver,
            IApiLogger apiLogger,
            IHttpClientConfigurator httpClientConfigurator,
            Func<HttpClient> createClient,
            IHttpResponseHeadersProvider httpResponseHeadersProvider,
            IEventStream eventStream
            )
        {
            _dtoFormatter = dtoFormatter;
            _uriResolver = uriResolver;
            _apiLogger = apiLogger;
            _httpClientConfigurator = httpClientConfigurator;
            _createClient = createClient;
            _httpResponseHeadersProvider = httpResponseHeadersProvider;
            _cts = new CancellationTokenSource();
            _disposeToken = _cts.Token;
            _eventStream = eventStream;
        }

        /// <summary>
        /// Running calls see the cancellation through their linked source and SendAsync stops,
        /// while new calls take the early-return branch.
        /// </summary>
        public void Dispose()
        {
            _cts.Cancel();
        }

        /// <summary>
        /// Failures raised while sending, reading or processing come back as the response's
        /// exception, so callers inspect the result instead of catching.
        /// </summary>
        public Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress, object request, CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            return MakeSafeRequestInternalAsync<T>(rpcAddress, request, cancellationToken);
        }

        /// <summary>
        /// Maps the four verbs the client supports onto System.Net.Http methods; any other value
        /// throws NotSupportedException before anything is sent.
        /// </summary>
        private static HttpMethod NetHttpMethod(Telrania.Http.Request.HttpMethod method)
        {
            switch (method)
            {
                case Telrania.Http.Request.HttpMethod.GET:
                    return HttpMethod.Get;
                case Telrania.Http.Request.HttpMethod.POST:
                    return HttpMethod.Post;
                case Telrania.Http.Request.HttpMethod.PUT:
                    return HttpMethod.Put;
                case Telrania.Http.Request.HttpMethod.DELETE:
                    return HttpMethod.Delete;
                default:
                    throw new NotSupportedException();
            }
        }

        private async Task<ApiResponse<T>> MakeSafeRequestInternalAsync<T>(RpcAddress rpcAddress, object request, CancellationToken cancellationToken) where T : class
        {
            String responseString;
            var createQuery = rpcAddress.CreateQuery;
            var ignoreErrorCodes = rpcAddress.IgnoreErrorCodes;
            var mediaType = rpcAddress.MediaType;
            var additionalAllowedErrorCodes = rpcAddress.AllowedErrorCodes;

            _apiLogger.OnStart(rpcAddress, request);

            var allowedErrorCodes = additionalAllowedErrorCodes ?? EmptyErrorCodes;
            var ignoreErrors = ignoreErrorCodes;
            // Form encoding is the default when the address names no media type; the same value
            // becomes the body's Content-Type.
            mediaType = mediaType ?? "application/x-www-form-urlencoded";
            var resource = _uriResolver.Resolve(rpcAddress);

            var httpContentType = mediaType;
            // This record is what every logger callback and every returned ApiResponse refers to,
            // on success and on failure alike.
            var httpRequest = new HttpRequest(rpcAddress.HttpMethod, resource, request, rpcAddress.RequestPlacement, createQuery, httpContentType, !rpcAddress.ExpectNonSuccessStatusCode);
            var method = NetHttpMethod(rpcAddress.HttpMethod);

            var contentString = String.Empty;
            string httpRequestUri;
            // GET, or an address that puts its data in the URI, serializes the request into the
            // query string and leaves the body empty. Otherwise the URI is the bare resource, and
            // the body is the CreateQuery output or, without one, UriQueryBuilder's form encoding.
            // A null request leaves the body empty.
            if (method == HttpMethod.Get || rpcAddress.RequestPlacement == RequestPlacement.Uri)
            {
                httpRequestUri = request == null ? resource : UriQueryBuilder.Build(resource, request, false);
                contentString = String.Empty;
            }
            else
            {
                httpRequestUri = resource;
                if (request != null)
                    contentString = createQuery != null
                        ? createQuery(request)
                        : UriQueryBuilder.Build(request, true);
            }

            // The linked source follows the dispose token and the caller's token.
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(_disposeToken, cancellationToken))
            {
                // Checked before counting or timing, so a call after Dispose is logged and
                // answered with NoResponseException without creating a client.
                if (_disposeToken.IsCancellationRequested)
                {
                    var httpResponse = new HttpResponse<string>(httpRequest);
                    _apiLogger.OnExecuted(httpResponse);
                    return new ApiResponse<T>(rpcAddress, httpResponse, new NoResponseException("Http request timeout", null,
                        httpRequestUri, false));
                }

                int currentRequestNumber = Interlocked.Increment(ref _requestCounter);
                HttpLog.Trace($"HTTP Request #{currentRequestNumber} sending...");

                // Timing starts before the client is created, so reported durations include
                // configuration, sending and reading the body; the events convert it to seconds,
                // e.g. 1500 ms becomes 1.5f.
                var requestStopwatch = Stopwatch.StartNew();
                try
                {
                    // A new client per call, disposed when the call ends, so the headers and
                    // timeout the configurator sets for this address do not carry over to other
                    // requests.
                    using (var client = _createClient())
                    {
                        _httpClientConfigurator.Configure(client, rpcAddress);
                        using (var httpRequestMessage = new HttpRequestMessage(method, httpRequestUri))
                        {
                            // Only POST and PUT get a body; GET and DELETE go out without content,
                            // even when the request was serialized for one.
                            if (method != HttpMethod.Get && method != HttpMethod.Delete)
                            {
                                // Null content becomes an empty body; the text is UTF-8 encoded
                                // and the charset is stated in the Content-Type.
                                var content = new ByteArrayContent(contentString == null
                                    ? new byte[0]
                                    : System.Text.Encoding.UTF8.GetBytes(contentString));

                                content.Headers.ContentType = new MediaTypeHeaderValue(httpContentType)
                                {
                                    CharSet = "utf-8"
                                };

                                httpRequestMessage.Content = content;
                            }

                            // ResponseContentRead makes SendAsync finish only after the whole body
                            // is buffered, so the client timeout and the linked token also cover
                            // the download.
                            using (var httpResponseMessage = await client.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseContentRead, cts.Token).ConfigureAwait(false))
                            {
                                var headers = new HttpResponseHeaders(
                                    _httpResponseHeadersProvider.GetHeaders(httpResponseMessage));

                                // Set before the read so the status-failure catch below has a
                                // value to report if ReadAsStringAsync throws.
                                responseString = String.Empty;

                                try
                                {
                                    // The body is read before the status check, so a non-success
                                    // reply still has its text for InvalidStatusCodeException.
                                    responseString = await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);

                                    // A non-2xx status throws here unless the address expects such
                                    // statuses; the exception lands in the status catch below, not
                                    // in response processing.
                                    if (!rpcAddress.ExpectNonSuccessStatusCode)
                                        httpResponseMessage.EnsureSuccessStatusCode();

                                    HttpLog.Trace($"HTTP Request #{currentRequestNumber} response read in {requestStopwatch.ElapsedMilliseconds}ms");

                                    var executedResponse = new HttpResponse<string>(httpRequest, responseString,
                                        requestStopwatch.ElapsedMilliseconds, httpResponseMessage.StatusCode, headers);
                                    _apiLogger.OnExecuted(executedResponse);

                                    try
                                    {
                                        // The communicator receives a deserializer that turns the
                                        // raw body into the requested type, and it returns a
                                        // UniformResponse with data, success flag and error code.
                                        var uniformResponse = rpcAddress.ServerCommunicator.ProcessResponse<T>(
                                            t => _dtoFormatter.Deserialize(t, responseString));

                                        // A success without data counts as malformed unless the
                                        // address allows null data; the throw goes to the
                                        // processing catch and becomes a BadResponseException.
                                        if (!rpcAddress.ExpectNullData && uniformResponse.IsSuccessful && uniformResponse.Data == null)
                                        {
                                            throw new InvalidResponseException("Data = (null), but the UniformResponse was created without ErrorCode");
                                        }

                                        _apiLogger.OnProcessed(rpcAddress, request, executedResponse, uniformResponse);

                                        // An error reply is returned without an exception if
                                        // IgnoreErrorCodes is set or its code is listed. For
                                        // example, with allowed codes {404}, ErrorCode 404 gives
                                        // IndexOf 0 and passes, while ErrorCode 500 gives -1 and
                                        // falls through.
                                        if (uniformResponse.IsSuccessful || ignoreErrors ||
                                            Array.IndexOf(allowedErrorCodes, uniformResponse.ErrorCode) != -1)
                                        {
                                            return new ApiResponse<T>(rpcAddress, executedResponse, uniformResponse);
                                        }

                                        // Other error codes keep the parsed UniformResponse but
                                        // attach an ApiResponseException holding the URI, code,
                                        // description and raw body.
                                        return new ApiResponse<T>(rpcAddress, executedResponse, uniformResponse,
                                            new ApiResponseException(httpRequestUri, uniformResponse.ErrorCode,
                                                uniformResponse.ErrorDescription, responseString));
                                    }
                                    catch (Exception processingException)
                                    {
                                        // Exceptions thrown during processing are caught here, not
                                        // by the status catch. An InvalidResponseException is kept
                                        // as is, and anything else is wrapped so the logger and
                                        // the event always see that one type.
                                        var invalidResponseException = processingException as InvalidResponseException
                                            ?? new InvalidResponseException("Unexpected error occured.", processingException);

                                        // SendAsync is not awaited, so the response is returned
                                        // without waiting for the event to be delivered.
                                        _eventStream.SendAsync(GeneratedEvents.HTTP_INVALID_RESPONSE_RECEIVED(
                                            invalidResponseException.Message, invalidResponseException.ToString(),
                                            rpcAddress.RpcMethod,
                                            ((float)requestStopwatch.ElapsedMilliseconds) / 1000f));

                                        _apiLogger.OnInvalidResponse(rpcAddress, request, executedResponse, invalidResponseException);

                                        return new ApiResponse<T>(rpcAddress, executedResponse,
                                            new BadResponseException(invalidResponseException.Message, invalidResponseException));
                                    }
                                }
                                catch (Exception e)
                                {
                                    _eventStream.SendAsync(GeneratedEvents.HTTP_NON_SUCCESS_RESPONSE_RECEIVED(
                                        httpResponseMessage.StatusCode.ToString(),
                                        rpcAddress.RpcMethod,
                                        ((float)requestStopwatch.ElapsedMilliseconds) / 1000f));

                                    HttpLog.Warn(
                                        $"HTTP request <?#{currentRequestNumber} ?>@{httpRequestUri} failed status code check. Duration <?{requestStopwatch.ElapsedMilliseconds}?>ms.", e);

                                    var response = new HttpResponse<string>(httpRequest, e, requestStopwatch.ElapsedMilliseconds,
                                        httpResponseMessage.StatusCode, headers);

                                    // The cause, status and body travel in the inner
                                    // InvalidStatusCodeException, wrapped in the same
                                    // NoResponseException type the other send failures use.
                                    var exception = new NoResponseException("Http request timeout",
                                        new InvalidStatusCodeException("Http request timeout", e, httpRequestUri,
                                            response.StatusCode, responseString),
                                        httpRequestUri, response.IsLocalException, response.StatusCode);

                                    _apiLogger.OnExecuted(response);
                                    return new ApiResponse<T>(rpcAddress, response, exception);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Adds socket error codes when a SocketException is found among the inner
                    // exceptions, or an empty string otherwise.
                    _eventStream.SendAsync(GeneratedEvents.HTTP_REQUEST_FAILED(
                        ex.Message, ex.ToString(), GetSocketErrorMessage(ex),
                        rpcAddress.RpcMethod,
                        ((float)requestStopwatch.ElapsedMilliseconds) / 1000f));

                    HttpLog.Warn($"HTTP request <?#{currentRequestNumber} ?>@{httpRequestUri} failed after <?{requestStopwatch.ElapsedMilliseconds}?>ms", ex);

                    var httpRequestFailedResponse = new HttpResponse<string>(httpRequest, ex, requestStopwatch.ElapsedMilliseconds, null, null);
                    _apiLogger.OnExecuted(httpRequestFailedResponse);

                    return new ApiResponse<T>(rpcAddress, httpRequestFailedResponse, new NoResponseException("Http request timeout", ex,
                        httpRequestUri, httpRequestFailedResponse.IsLocalException, httpRequestFailedResponse.StatusCode));
                }
            }
        }

        /// <summary>
        /// Walks the InnerException chain and formats the first SocketException found; null, or a
        /// chain without one, yields an empty string.
        /// </summary>
        private static string GetSocketErrorMessage(Exception exception)
        {
            if (exception == null) return string.Empty;

            while (exception != null)
            {
                var socketException = exception as System.Net.Sockets.SocketException;
                if (socketException != null)
                {
                    return $"Error code: {socketException.ErrorCode}, Socket error code: {socketException.SocketErrorCode}";
                }

                exception = exception.InnerException;
            }

            return string.Empty;
        }
    }
}
