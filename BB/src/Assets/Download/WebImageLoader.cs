/*
 * Downloads images by URL on background threads and hands them out as raw streams, decoded Images,
 * sprite frame sheets or ready sprite nodes. Every path ends in LoadInternalAsync, which builds a
 * fresh HttpClient around a CacheDelegatingHandler tied to the shared CacheManagerV2 and retries
 * once after a failure. Loads can run through a TaskQueuer with a concurrent count of 3, which
 * LoadInQueueAsync skips when the cache already holds a valid entry. The cache is addressed by the
 * MD5 hash string of the URL, and a failed decode removes that entry through
 * InvalidateDownloadedImage.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BB.Environment;
using BB.Logging;
using BB.Utils;
using Core.Cache;
using Core.Http;
using Core.Utils;
using MD5Core = Core.Utils.MD5Core;
using Monosyne.Images;
using XLog;
using XLog.Attributes;
using Monosyne.Graphics;
using Monosyne.Media;
using Monosyne.Sprite;
using Monosyne.Content;

namespace BB.Assets.Download {
    public class WebImageLoader {
        /// <summary>
        /// Cache lifetime used whenever a caller passes no expiredIn.
        /// </summary>
        private static readonly TimeSpan DefaultCacheExpiration = TimeSpan.FromDays(1);

        [ClassLogger] private static readonly Logger Log = LogManager.Default.GetCurrentClassLogger();

        private readonly Monosyne.Game _game;
        private readonly CacheManagerV2 _cacheManagerV2;
        private readonly HttpClientFactory _httpClientFactory;
        private readonly IUserAgentProvider _userAgentProvider;
        private readonly IThreadGuard _threadGuard;
        private readonly TaskQueuer _queuer;
        private readonly IImageProvider _imageProvider;

        public WebImageLoader(Monosyne.Game game, CacheManagerV2 cacheManagerV2, HttpClientFactory httpClientFactory, IUserAgentProvider userAgentProvider, IThreadGuard threadGuard) {
            _game = game;
            _cacheManagerV2 = cacheManagerV2;
            _httpClientFactory = httpClientFactory;
            _userAgentProvider = userAgentProvider;
            _threadGuard = threadGuard;
            // All queued loads of this instance share this single queue with a concurrent count of
            // 3.
            _queuer = new TaskQueuer(concurrentCount: 3);
            // Looked up once with an as cast; LoadAsSpriteFrameSheetAsync looks the provider up
            // again itself instead of using this field.
            _imageProvider = _game.Platform.GetMediaProvider(typeof(IImageProvider)) as IImageProvider;
        }

        public async Task<bool> PreloadInQueueAsync(string url, CancellationToken cancellationToken = default(CancellationToken), bool forceReload = false, TimeSpan? expiredIn = null) {
            // Goes through the queue like LoadInQueueAsync. The stream is disposed at once, and
            // only whether one arrived is reported.
            var stream = await LoadInQueueAsync(url, cancellationToken, forceReload, expiredIn);
            if (stream == null) {
                return false;
            }
            stream.Dispose();
            return true;
        }

        public Task<Stream> LoadInQueueAsync(string url, CancellationToken cancellationToken = default(CancellationToken), bool forceReload = false, TimeSpan? expiredIn = null) {
            // A URL with a valid cache entry is read without waiting in the queue, so cached
            // images do not wait behind downloads in progress.
            if (IsAlreadyLoaded(url)) {
                return LoadInternalInBackgroundAsync(url, cancellationToken, forceReload, expiredIn);
            }
            return _queuer.PerformInQueue(() => LoadInternalInBackgroundAsync(url, cancellationToken, forceReload, expiredIn), cancellationToken, (Stream)null);
        }

        public Task<Stream> LoadAsync(string url, CancellationToken cancellationToken = default(CancellationToken), bool forceReload = false, TimeSpan? expiredIn = null) {
            // Bypasses the queue entirely, even for uncached URLs.
            return LoadInternalInBackgroundAsync(url, cancellationToken, forceReload, expiredIn);
        }

        public Task<Image> LoadAsImageAsync(string url, ImageOption options = default(ImageOption), CancellationToken cancellationToken = default(CancellationToken), bool forceReload = false, TimeSpan? expiredIn = null) {
            // Unlike LoadInQueueAsync, the whole load and decode hold a queue slot, whether the
            // URL is cached or not.
            return _queuer.PerformInQueue(async () => {
                                              using (var stream = await LoadInternalInBackgroundAsync(url, cancellationToken, forceReload, expiredIn).ConfigureAwait(false)) {
                                                  // The using block disposes the stream whether
                                                  // decoding succeeds or not. A null stream or a
                                                  // cancellation yields null before any decode.
                                                  if (stream == null || cancellationToken.IsCancellationRequested) {
                                                      return null;
                                                  }

                                                  var webpImage = _imageProvider.Decode(stream, options);
                                                  // A stream that downloads but cannot be decoded is
                                                  // dropped from the cache, and null is still returned
                                                  // to the caller.
                                                  if (webpImage == null) {
                                                      InvalidateDownloadedImage(url);
                                                  }

                                                  return webpImage;
                                              }
                                          }, cancellationToken, (Image)null);
        }

        public async Task<SpriteFrameSheet> LoadAsSpriteFrameSheetAsync(string url, CancellationToken cancellationToken = default(CancellationToken), bool forceReload = false, TimeSpan? expiredIn = null) {
            using (var stream = await LoadInQueueAsync(url, cancellationToken, forceReload, expiredIn).ConfigureAwait(false)) {
                if (stream == null || cancellationToken.IsCancellationRequested) {
                    return null;
                }

                var texture = TextureReader.ReadTexture(stream,
                                                        _game.Platform.GetMediaProvider(typeof(IImageProvider)) as IImageProvider,
                                                        _game.Platform,
                                                        url, default(ImageOption), false);

                // A failed read and a cancellation noticed here both remove the cache entry and
                // return null.
                if ((texture == null || cancellationToken.IsCancellationRequested)) {
                    InvalidateDownloadedImage(url);

                    return null;
                }

                return SpriteFrameSheet.Create(texture);
            }
        }

        // The blast sprite command's form: the expiry as cacheExpiration.
        public Task<Monosyne.Scene.V3.SpriteRendererNode> LoadAsSpriteNodeAsync(string url, Monosyne.Size size, CancellationToken cancellationToken, TimeSpan? cacheExpiration) =>
            LoadAsSpriteNodeAsync(url, size, cancellationToken, expiredIn: cacheExpiration);

        public async Task<Monosyne.Scene.V3.SpriteRendererNode> LoadAsSpriteNodeAsync(string url, Monosyne.Size size, CancellationToken cancellationToken = default(CancellationToken), bool forceReload = false, TimeSpan? expiredIn = null) {
            // After ConfigureAwait(false), the code below, including building the node, may run on
            // a pool thread.
            var frame = await LoadAsSpriteFrameSheetAsync(url, cancellationToken, forceReload, expiredIn).ConfigureAwait(false);

            if (frame == null || cancellationToken.IsCancellationRequested) {
                return null;
            }

            // The node stretches the sheet to the requested size and is initialized before it is
            // returned.
            var spriteNode = new Monosyne.Scene.V3.SpriteReferenceNode(_game) {
                SpriteFrameSheetReference = frame,
                NormalSpriteRenderer = { StretchMode = Monosyne.Renderers.StretchMode.Stretch },                
            };
            spriteNode.NormalSpriteRenderer.Size = size;
            spriteNode.Initialize();

            return spriteNode;
        }

        public void InvalidateDownloadedImage(string url) {
            Log.Info($"Invalidate Downloaded Image by url {DataObfuscationPolicy.ObfuscateUri(url)}");
            // Removes the entry under the same MD5 key that IsAlreadyLoaded checks.
            _cacheManagerV2.Remove(MD5Core.GetHashString(url));
        }

        /// <summary>
        /// Called on each new HttpClient before the request, so overrides can add headers; the base
        /// adds the User-Agent from the provider.
        /// </summary>
        protected virtual void SetupHttpClient(HttpClient httpClient) {
            httpClient.DefaultRequestHeaders.Add("User-Agent", _userAgentProvider.UserAgent);
        }

        private bool IsAlreadyLoaded(string url) {
            return _cacheManagerV2.HasValidCache(MD5Core.GetHashString(url));
        }

        private Task<Stream> LoadInternalInBackgroundAsync(string url, CancellationToken cancellationToken, bool forceReload, TimeSpan? expiredIn) {
            // Runs the load through TaskUtils.Run with the caller's token; LoadInternalAsync then
            // asserts that it is on a background thread.
            return TaskUtils.Run(() => LoadInternalAsync(url, cancellationToken, forceReload, expiredIn), cancellationToken);
        }

        private async Task<Stream> LoadInternalAsync(string url, CancellationToken cancellationToken, bool forceReload, TimeSpan? expiredIn) {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Background);
            Log.Debug($"Start to download image by url \"{url}\"");

            // A request cancelled before starting returns null without touching the network.
            if (cancellationToken.IsCancellationRequested) {
                return null;
            }

            // One retry is allowed. A first failure drops the counter to 0, and the loop repeats
            // after a 1000 ms delay; a second failure drops it to -1, which ends the loop with a
            // null stream.
            var timesToRepeat = 1;
            bool isDownloadSuccessful = false;
            Stream stream;
            do {
                if (timesToRepeat == 0) {
                    // The delay is not tied to the token, so a cancellation during it is only
                    // noticed by the retried request or by the check after the loop.
                    await Task.Delay(1000);
                }

                try {
                    // Each attempt builds a new client and cache handler with the chosen expiry
                    // and forceReload flag. The client is disposed once GetStreamAsync has
                    // returned the stream.
                    using (var httpClient = _httpClientFactory.Create(new CacheDelegatingHandler(_cacheManagerV2, expiredIn ?? DefaultCacheExpiration, forceReload))) {
                        SetupHttpClient(httpClient);
                        stream = await httpClient.GetStreamAsync(url).ConfigureAwait(false);
                    }

                    Log.Debug($"Image \"{url}\" has been downloaded");
                    isDownloadSuccessful = true;
                }
                catch (OperationCanceledException) {
                    Log.Trace($"Loading web image by url \"{DataObfuscationPolicy.ObfuscateUri(url)}\" was cancelled");
                    return null;
                }
                catch (Exception e) {
                    stream = null;
                    timesToRepeat--;
                    Log.Warn($"Failed loading web image by url \"{DataObfuscationPolicy.ObfuscateUri(url)}\"", e);
                }
            } while (!isDownloadSuccessful && timesToRepeat >= 0);

            // A stream that finishes after cancellation is disposed and returned as null.
            if (cancellationToken.IsCancellationRequested) {
                stream?.Dispose();
                return null;
            }

            return stream;
        }
    }
}
