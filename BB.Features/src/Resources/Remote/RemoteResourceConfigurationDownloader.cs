/*
 * Fetches the remote resource version string and the resource map over HTTP, logging and emitting
 * an API request event for each download. DownloadAsync is the shared path: it issues a GET,
 * reports the outcome, and turns any failure to obtain the result into a NoResponseException.
 * DownloadMapAsync then deserializes the returned stream and rejects maps that have no packages.
 */
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using EventStream;
using RemoteResources;
using System;
using System.Threading.Tasks;
using XLog;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Exceptions;
using Telrania.Http.Request;
using Core.Settings;
using Core.Utils;
using BB.Features.Communication.Common;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceConfigurationDownloader : IRemoteResourceConfigurationDownloader
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceConfigurationDownloader));

        private readonly HttpService _httpService;
        private readonly IEventStream _eventStream;
        private readonly IObjectSerializer _serializer;

        public RemoteResourceConfigurationDownloader(HttpService httpService,
            IEventStream eventStream,
            IObjectSerializer serializer
            )
        {
            _httpService = httpService;
            _eventStream = eventStream;
            _serializer = serializer;
        }

        public Task<string> DownloadVersionAsync(string uri)
        {
            return DownloadAsync(uri, (m, v) => _httpService.GetStringResponse(m, v, null), _eventStream);
        }

        public async Task<RemoteResourceMap> DownloadMapAsync(string uri)
        {
            // A failed download surfaces as NoResponseException from DownloadAsync before the
            // parsing block, so it is not rewrapped as a parsing error.
            var stream = await DownloadAsync(uri, (m, v) => _httpService.GetStreamResponse(m, v), _eventStream);
            try
            {
                RemoteResourceMap map;
                using (StopwatchHelper.Profile("RemoteResourceMap deserialization"))
                {
                    map = _serializer.Read<RemoteResourceMap>(stream);
                }

                // The exception thrown here is caught by the catch below, so an empty map reaches
                // callers as the parsing-failed exception with this one as its inner exception.
                if (map.Packages.IsNullOrEmpty())
                {
                    Log.Error("Assets map is empty");
                    throw new RemoteResourceInvalidException("Assets map is empty");
                }

                return map;
            }
            catch (Exception e)
            {
                Log.Error("Assets map parsing is failed", e);
                throw new RemoteResourceInvalidException("Assets map parsing is failed", e);
            }
        }

        private static async Task<T> DownloadAsync<T>(string uri, Func<HttpMethod, string, Task<HttpResponse<T>>> func, IEventStream eventStream)
        {
            Log.Info("File [" + uri + "] is downloading...");

            // ConfigureAwait(false) lets the rest of the method continue on any thread, so nothing
            // below may depend on the caller's context.
            var operation = await func(HttpMethod.GET, uri).ConfigureAwait(false);

            T result;
            try
            {
                // The event name is the last path segment; with "a/b/map.bin" it is "map.bin", and
                // a uri without '/' is used whole. A missing status code is reported as 0.
                eventStream.SendAsync(ApiRequestLoggingHelper.CreateApiRequestEvent(operation,
                    uri.Substring(uri.LastIndexOf('/') + 1),
                    "application/x-www-form-urlencoded",
                    !operation.IsSuccessful,
                    operation.StatusCode.HasValue ? (long)operation.StatusCode.Value : 0,
                    operation.GetExceptionSafe()));
                // The event and GetResult share one try block, so a failure from either is logged
                // and rethrown as NoResponseException carrying the uri and status code.
                result = operation.GetResult();
            }
            catch (Exception e)
            {

                var message = "File [" + uri + "] downloading is failed";
                Log.Error(message, e);
                throw new NoResponseException(message, e, uri, false, operation.StatusCode);
            }

            Log.Info("File [" + uri + "] is downloaded");
            return result;
        }
    }
}
