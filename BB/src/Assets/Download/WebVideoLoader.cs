/*
 * Fetches a URL as a raw response stream using a client from HttpClientFactory, with no caching,
 * queueing or retry. Cancellation and any request failure are logged and turn into a null result,
 * so callers check for null rather than catching exceptions.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BB.Logging;
using Core.Http;
using XLog;
using XLog.Attributes;

namespace BB.Assets.Download {
    public class WebVideoLoader {
        [ClassLogger] private static readonly Logger Log = LogManager.Default.GetCurrentClassLogger();

        private readonly HttpClientFactory _httpClientFactory;
        
        public WebVideoLoader(HttpClientFactory httpClientFactory) {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Public entry point that forwards straight to LoadInternalAsync.
        /// </summary>
        public Task<Stream> LoadVideoStreamAsync(string url, CancellationToken cancellationToken = default(CancellationToken)) {
            return LoadInternalAsync(url, cancellationToken);
        }

        private async Task<Stream> LoadInternalAsync(string url, CancellationToken cancellationToken) {
            Log.Debug(LogCategory.Network, $"Start to download content by url \"{url}\"");
            Stream stream;
            try {
                // The token is never passed to the request, so a cancellation only takes effect
                // after the response arrives. The response stream is then disposed and null is
                // returned.
                stream = await _httpClientFactory.Create().GetStreamAsync(url).ConfigureAwait(false);
            }
            catch (OperationCanceledException) {
                Log.Trace(LogCategory.Network, $"Loading content by url \"{url}\" was cancelled");
                return null;
            }
            catch (Exception e) {
                Log.Warn(LogCategory.Network, $"Failed loading content by url \"{url}\"", e);
                return null;
            }

            if (cancellationToken.IsCancellationRequested) {
                stream?.Dispose();
                return null;
            }

            // A returned stream belongs to the caller, who must dispose it.
            return stream;
        }
    }
}
