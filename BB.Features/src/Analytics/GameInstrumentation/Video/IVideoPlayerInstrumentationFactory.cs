/*
 * Creates video player instrumentation for a video type and source id, or with an instrumentation
 * group id supplied up front.
 */
namespace BB.Features.Analytics.GameInstrumentation.Video
{
    public interface IVideoPlayerInstrumentationFactory
    {
        IVideoPlayerInstrumentation Create(VideoType videoType, ulong sourceId);

        IVideoPlayerInstrumentation CreateWithGroupId(VideoType videoType, ulong sourceId, 
            string instrumentationGroupId);
    }
}
