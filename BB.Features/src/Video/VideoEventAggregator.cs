/*
 * Shares two event sources that signal to any subscriber that a video is showing or has closed.
 */
namespace BB.Features.Video
{
    using Core.Events;

    public class VideoEventAggregator
    {
        public readonly EventSource VideoShowing = new EventSource();
        public readonly EventSource VideoClosed = new EventSource();
    }
}
