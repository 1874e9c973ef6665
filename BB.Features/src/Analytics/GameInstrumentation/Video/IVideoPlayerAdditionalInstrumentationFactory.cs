/*
 * Instrumentation factory that can report whether it handles a given video type and source id.
 */
namespace BB.Features.Analytics.GameInstrumentation.Video
{
    public interface IVideoPlayerAdditionalInstrumentationFactory : IVideoPlayerInstrumentationFactory
    {
        bool CanCreate(VideoType videoType, ulong sourceId);
    }
}
