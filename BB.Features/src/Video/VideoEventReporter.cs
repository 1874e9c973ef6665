/*
 * Reports video lifecycle events to the event stream and keeps a stored record of the current
 * video in an application setting. The record holds the url, index, start time and pause count.
 * Opening a video writes the record, each pause raises its count, and closing clears it two frames
 * later if it still names the same url. If a url is still stored when TryReportIncompleteVideo
 * runs, it sends VIDEO_INCOMPLETE from the stored data and then resets the record.
 */
namespace BB.Features.Video
{
    using System;
    using BB.Features.Settings;
    using BB.Features.Video.Models;
    using BB.MonosyneExt;
    using BB.Utils;
    using global::EventStream;
    using Monosyne;
    using Monosyne.Threading;

    internal class VideoEventReporter : IVideoEventReporter
    {
        private readonly Game _game;
        private readonly IEventStream _eventStream;
        private readonly SettingProperty<VideoPlayInfo> _lastVideoPlayInfo;

        /// <summary>
        /// This counts the videos opened by this instance, starting at 0. It is not stored in the
        /// setting, so each new reporter starts again from 0.
        /// </summary>
        private int _videoIndex;

        public VideoEventReporter(
            Game game,
            ApplicationSetttingsProvider applicationSettingsProvider,
            IEventStream eventStream)
        {
            _game = game;
            _eventStream = eventStream;
            // This reads the stored record under a fixed key and creates it with an empty
            // VideoPlayInfo when it is absent.
            _lastVideoPlayInfo = applicationSettingsProvider.GetOrCreateProperty("_lastVideoPlayInfo", new VideoPlayInfo());

            // A stored null is replaced with an empty record, because later methods read Value.Url
            // without a null check.
            if (_lastVideoPlayInfo.HasValue && _lastVideoPlayInfo.Value == null)
            {
                _lastVideoPlayInfo.Value = new VideoPlayInfo();
            }
        }

        public void ReportVideoOpened(string url, DateTime startTime)
        {
            // A null or empty url is ignored: no record is written, no event is sent and the index
            // does not advance.
            if (url.IsNullOrEmpty())
            {
                return;
            }

            // The stored record and VIDEO_OPENED below both take the index after the increment.
            // For example, the first video stores 1 and reports 1.
            _lastVideoPlayInfo.Value = new VideoPlayInfo(
                url,
                ++_videoIndex,
                startTime.ToUnixMillisecondsTime(),
                0
            );

            _eventStream.SendAsync(
                GeneratedEvents.VIDEO_OPENED(
                    url,
                    _videoIndex,
                    startTime.ToUnixMillisecondsTime()
                )
            );
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it, and the record is cleared
        /// after control has returned to them.
        /// </summary>
        public async void ReportVideoClosed(string url, DateTime startTime)
        {
            _eventStream.SendAsync(
                GeneratedEvents.VIDEO_CLOSED(
                    url,
                    _videoIndex,
                    startTime.ToUnixMillisecondsTime()
                )
            );

            // delay removing last video event info by two frames to make sure we will have correct paused count when we send incomplete video event unless it will be cleared before
            await _game.NextFrameActionPass;
            await _game.NextFrameActionPass;

            // The record is cleared only if it still names this url. If another video was opened
            // during the two frames, that newer record is kept.
            if (_lastVideoPlayInfo.HasValue &&
                _lastVideoPlayInfo.Value != null &&
                _lastVideoPlayInfo.Value.Url == url)
            {
                _lastVideoPlayInfo.Value = new VideoPlayInfo();
            }
        }

        public void ReportGamePaused(string url, DateTime startTime)
        {
            // Pauses count only while a record exists, and the url argument is not compared with
            // the stored url.
            if (_lastVideoPlayInfo.Value.Url.IsNullOrEmpty())
            {
                return;
            }

            // The stored count rises before the event is sent; for example, a record with
            // PausedCount 2 becomes 3.
            IncrementPauseCount();

            _eventStream.SendAsync(
                GeneratedEvents.GAME_PAUSED(
                    url,
                    _videoIndex,
                    startTime.ToUnixMillisecondsTime()
                )
            );
        }

        public void TryReportIncompleteVideo()
        {
            if (_lastVideoPlayInfo.Value.Url.IsNullOrEmpty())
            {
                return;
            }

            var lastVideoInfo = _lastVideoPlayInfo.Value;

            _eventStream.SendAsync(
                GeneratedEvents.VIDEO_INCOMPLETE(
                    lastVideoInfo.PausedCount,
                    lastVideoInfo.Url,
                    lastVideoInfo.Index,
                    lastVideoInfo.StartDate
                )
            );

            // The record is reset after sending, so the same video is reported at most once.
            _lastVideoPlayInfo.Value = new VideoPlayInfo();
        }

        private void IncrementPauseCount()
        {
            var lastVideoInfo = _lastVideoPlayInfo.Value;
            // This builds a new record that copies the url, index and start date with the pause
            // count one higher, and assigns it back to the setting.
            _lastVideoPlayInfo.Value = new VideoPlayInfo(
                lastVideoInfo.Url,
                lastVideoInfo.Index,
                lastVideoInfo.StartDate,
                lastVideoInfo.PausedCount + 1
            );
        }
    }
}
