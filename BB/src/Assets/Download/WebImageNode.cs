/*
 * Displays an image fetched from a URL as this node's sprite frame sheet. Setting Url cancels the
 * previous download and starts a new one through WebImageLoader, queued or not as chosen in the
 * constructor. Decoding into a sheet happens on a background thread, and the result is marshalled
 * to the game thread, where the sheet is assigned and Loaded reports success. The downloaded
 * stream is kept so OnGraphicsDeviceReady can decode it again, and deinitialization unsubscribes,
 * cancels and releases it.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BB.Logging;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Graphics;
using Monosyne.Media;
using Monosyne.Platform;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Sprite;
using Monosyne.Threading;
using XLog;
using XLog.Attributes;

namespace BB.Assets.Download {
    public class WebImageNode : SpriteReferenceNode {
        public event Action<bool> Loaded = _ => { }; // Success/Fail
        /// <summary>
        /// When true, the old image stays on screen until the new download replaces it, instead of
        /// being cleared as soon as Url changes.
        /// </summary>
        public bool SuppressEarlyClean = false;

        [ClassLogger]
        private static readonly Logger Log = LogManager.Default.GetCurrentClassLogger();
        
        private readonly Monosyne.Game _game;
        private readonly IThreadGuard _threadGuard;
        private readonly WebImageLoader _webImageLoader;
        private readonly bool _loadInQueue;
        /// <summary>
        /// Replaced by a new source on every download, so CancelCurrentDownload cancels only the
        /// latest one.
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        private string _url;
        /// <summary>
        /// Stream behind the current sheet, kept open so a DeviceReady event can decode it again.
        /// </summary>
        private Stream _stream;

        public WebImageNode(Monosyne.Game game, IThreadGuard threadGuard, WebImageLoader webImageLoader, bool loadInQueue = true) : base(game) {
            _game = game;
            _threadGuard = threadGuard;
            _webImageLoader = webImageLoader;
            _loadInQueue = loadInQueue;
        }

        public string Url {
            get {
                return _url;
            }
            set {
                // Reloads when the URL differs or no sheet is shown, so setting the same URL after
                // a failed load retries it.
                if (_url != value || SpriteFrameSheetReference == null) {
                    if (!SuppressEarlyClean)
                    {
                        SpriteFrameSheetReference = null;
                    }
                    _url = value;
                    CancelCurrentDownload();
                    // A null URL only clears and cancels; no download starts and Loaded is not
                    // raised.
                    if (_url != null) {
                        StartDownload(_url);
                    }
                }
                else {
                    // An unchanged URL with a sheet already shown still reports success,
                    // marshalled to the game thread like a real load.
                    Game.Platform.GameThreadEnvironment.MarshalAsync(() => Loaded(true));
                }
            }
        }

        protected override void OnInitialize() {
            // if no bounding size, set it from parent
            if (BoundingRect.IsZero() && Parent != null) {
                BoundingRect = Parent.BoundingRect;
            }

            // The renderer takes the node's size here, after the parent fallback above has had its
            // chance.
            SpriteRenderer.Size = BoundingRect.Size();
            NormalSpriteRenderer.StretchMode = StretchMode.Stretch;

            base.OnInitialize();
        }

        protected override void OnDeinitialize() {
            _game.Platform.GraphicsDevice.DeviceReady -= OnGraphicsDeviceReady;
            CancelCurrentDownload();
            SpriteFrameSheetReference = null;
            _stream?.Dispose();
            _stream = null;

            base.OnDeinitialize();
        }

        private void OnGraphicsDeviceReady() {
            if (_stream != null) {
                // Rewinds when possible because the earlier decode already read the stream; a
                // non-seekable stream is read from its current position.
                if (_stream.CanSeek) {
                    _stream.Position = 0;
                }
                SpriteFrameSheetReference = CreateFrame(_stream);
            }
        }

        private void CancelCurrentDownload() {
            _cancellationToken?.Cancel();
        }

        /// <summary>
        /// This is an async void entry point, so catching cancellation here keeps it from escaping
        /// the method.
        /// </summary>
        private async void StartDownload(string url) {
            try {
                await StartDownloadInternalAsync(url);

            } catch (OperationCanceledException exception) {
                var obfuscatedUrl = DataObfuscationPolicy.ObfuscateUri(url);
                Log.Info($"Canceled '{obfuscatedUrl}' download", exception);
            }
        }

        private async Task StartDownloadInternalAsync(string url) {
            _cancellationToken = new CancellationTokenSource();

            try {
                await StartDownloadInternalAsync(url, _cancellationToken.Token);
            }
            catch (OperationCanceledException exception) {
                var obfuscatedUrl = DataObfuscationPolicy.ObfuscateUri(url);
                Log.Info($"Canceled '{obfuscatedUrl}' download", exception);
            }
        }

        private async Task StartDownloadInternalAsync(string url, CancellationToken cancellationToken) {
            // After ConfigureAwait(false), the code below may continue on any thread, which is why
            // the thread type is checked next.
            var stream = await (_loadInQueue ? _webImageLoader.LoadInQueueAsync(url, cancellationToken) : _webImageLoader.LoadAsync(url, cancellationToken)).ConfigureAwait(false);
            if (cancellationToken.IsCancellationRequested) {
                stream?.Dispose();
                return;
            }
            
            // LoadFromStream requires a background thread, so when this runs on the game thread
            // the decode is moved to one.
            if (_threadGuard.GetThreadType() == ThreadGuard.ThreadType.Game) {
                await TaskUtils.Run(() => {
                    LoadFromStream(stream, url, cancellationToken);
                }, cancellationToken);
            }
            else {
                LoadFromStream(stream, url, cancellationToken);
            }
        }

        private void LoadFromStream(Stream stream, string url, CancellationToken cancellationToken) {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Background);
            SpriteFrameSheet frameSheet = null;
            if (stream != null) {
                frameSheet = CreateFrame(stream);
                // A downloaded stream that fails to decode is removed from the loader's cache, and
                // Loaded then reports false.
                if (frameSheet == null && url != null) {
                    _webImageLoader.InvalidateDownloadedImage(url);
                }
            }

            Game.Platform.GameThreadEnvironment.MarshalAsync(() => {
                // Unsubscribing before any subscribe keeps at most one handler attached, however
                // many loads complete.
                _game.Platform.GraphicsDevice.DeviceReady -= OnGraphicsDeviceReady;
                if (cancellationToken.IsCancellationRequested) {
                    frameSheet.DisposeIfNotNull();
                    stream?.Dispose();
                    return;
                }

                if (stream != null) {
                    // The stream is kept open rather than disposed so the device-ready handler can
                    // rebuild the sheet from it.
                    _stream = stream;
                    _game.Platform.GraphicsDevice.DeviceReady += OnGraphicsDeviceReady;
                }
                SpriteFrameSheetReference = frameSheet;
                Loaded(frameSheet != null);
            });
        }

        private SpriteFrameSheet CreateFrame(Stream stream) {
            // Returns null when the texture cannot be read, which callers treat as a failed load.
            var texture = TextureReader.ReadTexture(stream, Game.Platform.GetMediaProvider(typeof(IImageProvider)) as IImageProvider, Game.Platform, "WebP from Stream", default(ImageOption), false);
            return texture != null ? SpriteFrameSheet.Create(texture) : null;
        }
    }
}
