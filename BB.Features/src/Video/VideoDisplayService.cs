/*
 * Keeps the device screen on while a video is showing. It listens to the aggregator's showing and
 * closed events and sets the screen manager's keep-screen-on flag to true or false. The
 * subscriptions are made once, at construction, and only when the settings enable this.
 */
namespace BB.Features.Video
{
    using BB.Assets;
    using BB.Features.Composition.Infra;

    public class VideoDisplayService : IAuthScopeInitializer, System.IDisposable
    {
        private readonly ScreenManager _screenManager;
        private readonly VideoEventAggregator _videoEventAggregator;

        public VideoDisplayService(ScreenManager screenManager, VideoSettings videoSettings, VideoEventAggregator videoEventAggregator)
        {
            _screenManager = screenManager;
            _videoEventAggregator = videoEventAggregator;

            // This is read once at construction. When it is off, no handler is attached, so this
            // class never touches the screen flag.
            if (videoSettings.ScreenOnEnabled)
            {
                _videoEventAggregator.VideoShowing.Subscribe(OnVideoShowing);
                _videoEventAggregator.VideoClosed.Subscribe(OnVideoClosed);
            }
        }

        /// <summary>
        /// This detaches both handlers whether or not the constructor attached them.
        /// </summary>
        public void Dispose()
        {
            _videoEventAggregator.VideoShowing.Unsubscribe(OnVideoShowing);
            _videoEventAggregator.VideoClosed.Unsubscribe(OnVideoClosed);
        }

        private void OnVideoClosed()
        {
            _screenManager.SetKeepScreenOn(false);
        }

        private void OnVideoShowing()
        {
            _screenManager.SetKeepScreenOn(true);
        }
    }
}
