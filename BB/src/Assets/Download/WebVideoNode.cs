/*
 * Video node that streams from a URL. Setting Url cancels any running download. A new URL then
 * starts downloading through WebVideoLoader, and null clears the buffered stream instead. Each
 * stream change is followed by a reinitialize scheduled through Game.MarshalAsync, done only if
 * the node is initialized at that point. Loaded and LoadFailed report the outcome of a download,
 * and deinitializing cancels it.
 */
using System;
using System.Threading;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Assets.Download
{
    public class WebVideoNode : VideoBufferedStreamingNode
    {
        private readonly WebVideoLoader _webVideoLoader;

        private string _url;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Start with empty handlers, so they can be invoked without null checks.
        /// </summary>
        public event Action LoadFailed = () => { };
        public event Action Loaded = () => { };

        public WebVideoNode(Game game, WebVideoLoader webVideoLoader)
            : base(game)
        {
            _webVideoLoader = webVideoLoader;
        }

        public string Url
        {
            get { return _url; }
            set
            {
                // Assigning the same URL again does nothing, so a running download is not
                // restarted.
                if (_url != value)
                {
                    _url = value;
                    CancelCurrentDownload();
                    if (_url != null)
                    {
                        StartDownload();
                    }
                    else
                    {
                        Game.MarshalAsync(() =>
                            {
                                if (IsInitialized)
                                {
                                    BufferedStream.ReAssign(null);

                                    ReInitialize();
                                }
                            });
                    }
                }
            }
        }

        protected override void OnInitialize()
        {
            // Takes the parent's size only when no size was set; for example, a zero size under a
            // 320x180 parent becomes 320x180.
            if (TextureRenderer.Size.IsValueZero() && Parent != null)
            {
                TextureRenderer.Size = Parent.BoundingRect.Size();
            }
            TextureRenderer.StretchMode = Monosyne.Renderers.StretchMode.UniformToFill;

            base.OnInitialize();
        }

        protected override void OnDeinitialize()
        {
            CancelCurrentDownload();

            base.OnDeinitialize();
        }

        private void CancelCurrentDownload()
        {
            // Only cancels; the old source stays referenced until StartDownload replaces it.
            _cancellationTokenSource?.Cancel();
        }

        private async void StartDownload()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = _cancellationTokenSource.Token;

            var videoStream = await _webVideoLoader.LoadVideoStreamAsync(_url, token);

            // A null stream after cancellation is silent; only a null stream without cancellation
            // raises LoadFailed.
            if (videoStream != null)
            {
                BufferedStream.ReAssign(videoStream);

                Game.MarshalAsync(() =>
                    {
                        if (IsInitialized)
                        {
                            ReInitialize();
                        }

                        // Raised even when the node is not initialized and no reinitialize ran.
                        Loaded();
                    });
            }
            else if (!token.IsCancellationRequested)
            {
                LoadFailed();
            }
        }
    }
}
