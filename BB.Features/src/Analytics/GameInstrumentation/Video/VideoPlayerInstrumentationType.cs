/*
 * Kinds of video player instrumentation events: start, end, close, not loaded, and buffering
 * error.
 */
namespace BB.Features.Analytics.GameInstrumentation.Video
{
    public enum VideoPlayerInstrumentationType
    {
        Strated,
        Ended,
        Closed,
        VideoNotLoaded,
        BufferingError
    }
}
