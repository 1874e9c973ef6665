/*
 * Downloads the static data JSON from a URL built from dynamic config as a conditional GET,
 * sending the Last-Modified value stored from an earlier download as If-Modified-Since. GetAsync
 * sends the request through RequestStaticDataAsync and reports the outcome to the event stream
 * through InstrumentRequest. A 304 reply becomes a not-modified result; any other reply is
 * deserialized into StaticDataResponse and returned with the reply's Last-Modified, which the
 * caller stores for the next request. A non-OK status, or a missing or unchanged Last-Modified, is
 * reported to the silent error handler without stopping the parse, and any exception is logged and
 * rethrown as NoResponseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication.Common;
using BB.Features.Communication.StaticData.Model;
using BB.Features.ErrorHandling;
using BB.Utils;
using Core;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Exceptions;
using Telrania.Http.Request;
using DynamicConfig;
using EventStream;
using Newtonsoft.Json.Linq;
using XLog;
using ReportableError = BB.Features.ErrorHandling.ErrorReporter.ReportableError;

namespace BB.Features.StaticDataCache
{
    public class StaticDataCdnProvider : IStaticDataProvider
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StaticDataCdnProvider));
        public const string StaticDataJsonFileName = "static_data.json";

        private const string LastModifiedHeader = "Last-Modified";
        private const string IfModifiedSinceHeader = "If-Modified-Since";
        
        private readonly IDtoFormatter _dtoFormatter;
        private readonly IHttpService _httpService;
        private readonly IEventStream _eventStream;
        private readonly ISilentErrorHandler _errorHandler;
        
        private readonly string _url;
        private readonly IEnumerable<KeyValuePair<string, string>> _headers;

        public StaticDataCdnProvider(
            IDtoFormatter dtoFormatter,
            IHttpService httpService,
            IEventStream eventStream,
            IDynamicConfig dynamicConfig,
            ISilentErrorHandler errorHandler)
        {
            _dtoFormatter = dtoFormatter;
            _httpService = httpService;
            _eventStream = eventStream;
            _errorHandler = errorHandler;
            
            // The configured base URL and the file name are joined with no separator, so the
            // configured value must already end with the path separator.
            _url = dynamicConfig.Get<string>("static_data_cdn:url") + StaticDataJsonFileName;
            // Each config entry must be a dictionary with "key" and "value" entries. Select is
            // deferred, so the casts run each time _headers is enumerated, which happens on every
            // request; a malformed entry fails while the request is being built, not here.
            _headers = dynamicConfig.GetArrayOf<Dictionary<object, object>>("static_data_cdn:custom_headers")
                .Select(x => new KeyValuePair<string, string>((string) x["key"], (string) x["value"]));
        }

        /// <summary>
        /// The lastModified argument is the value returned by an earlier call to this method. It is
        /// echoed back to the server as If-Modified-Since.
        /// </summary>
        public async Task<StaticDataProviderResult> GetAsync(string version, string lastModified, CancellationToken token)
        {
            try
            {
                HttpResponse<string> response = await RequestStaticDataAsync(lastModified, token);

                // Cancellation is checked before InstrumentRequest, so a request cancelled in
                // flight sends no event.
                if (token.IsCancellationRequested)
                {
                    return StaticDataProviderResult.AsCancelled();
                }

                InstrumentRequest(response);

                // On 304 the body is never read, and the caller keeps the copy it already has.
                if (response.StatusCode.HasValue && response.StatusCode.Value == HttpStatusCode.NotModified)
                {
                    return StaticDataProviderResult.AsNotModified();
                }

                // Any status other than 200 or 304 is only reported, and parsing still proceeds. A
                // body that cannot be deserialized throws, and that exception reaches the catch
                // below. A response with no status code skips both checks.
                if (response.StatusCode.HasValue && response.StatusCode.Value != HttpStatusCode.OK)
                {
                    _errorHandler.Handle(new ReportableError(109005, $"StatusCode: {(int)response.StatusCode.Value}"));
                }

                string plainResponse = response.GetResult();
                var dto = (StaticDataResponse) _dtoFormatter.Deserialize(typeof(StaticDataResponse), plainResponse);
                // The signature field is copied into version, and StaticDataFacade then stores it
                // as the current version.
                dto.version = dto.sig;

                // Only the first value of the header is used, and a missing header becomes an
                // empty string.
                string actualLastModified = response.Headers.Contains(LastModifiedHeader) ?
                    response.Headers[LastModifiedHeader].FirstOrDefault() :
                    string.Empty;

                // Both of these cases are only reported. The data is still returned as modified,
                // and an empty Last-Modified means the next request goes out without
                // If-Modified-Since.
                if (actualLastModified.IsNullOrEmpty())
                {
                    _errorHandler.Handle(new ReportableError(109003, "empty Last-Modified in response"));
                }
                else if (actualLastModified.Equals(lastModified))
                {
                    _errorHandler.Handle(new ReportableError(109004, "Same Last-Modified in response"));
                }
                
                return StaticDataProviderResult.AsModified(dto, plainResponse, actualLastModified);
            }
            catch (Exception e)
            {
                Log.Info($"File [{_url}] downloading is failed", e);
                // Every failure is wrapped in NoResponseException, keeping the original exception
                // and the URL. This includes parse errors, not only timeouts.
                throw new NoResponseException("Http request timeout", e, _url);
            }
        }

        private Task<HttpResponse<string>> RequestStaticDataAsync(string lastModified, CancellationToken token)
        {
            var request = new HttpRequest(HttpMethod.Get, _url);
            return _httpService.GetStringResponse(request, token, client =>
            {
                // The 60-second timeout is applied through the callback on the client that
                // performs the request.
                client.Timeout = 60.Seconds();
                // The header is added only when a Last-Modified value was stored, so a first run
                // makes an unconditional GET.
                if (!lastModified.IsNullOrEmpty())
                {
                    client.DefaultRequestHeaders.Add(IfModifiedSinceHeader, lastModified);
                }

                foreach (var pair in _headers)
                {
                    client.DefaultRequestHeaders.Add(pair.Key, pair.Value);
                }
            });
        }

        private void InstrumentRequest(HttpResponse<string> response)
        {
            // The && operator binds tighter than ||, so this is true for a 304 or for any response
            // the library counts as successful. A 304 is therefore not logged as an error. When
            // there is no status code, the event records 0.
            bool isSuccessful = response.StatusCode.HasValue && response.StatusCode.Value == HttpStatusCode.NotModified || response.IsSuccessful;
            
            _eventStream.SendAsync(ApiRequestLoggingHelper.CreateApiRequestEvent(
                response, 
                StaticDataJsonFileName, 
                "application/x-www-form-urlencoded",
                !isSuccessful, 
                response.StatusCode.HasValue ? (int) response.StatusCode.Value : 0,
                response.GetExceptionSafe()));
        }
    }
}
