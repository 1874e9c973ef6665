/*
 * Sends video player instrumentation for a context; WithGroupId returns an instrumentation tagged
 * with a group id.
 */
namespace BB.Features.Analytics.GameInstrumentation.Video
{
    public interface IVideoPlayerInstrumentation
    {
        void SendInstrumentation(VideoPlayerInstrumentationContext context);

        IVideoPlayerInstrumentation WithGroupId(string instrumentationGroupId);
    }
}
