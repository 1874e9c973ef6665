/*
 * Contract of paired start and finish callbacks around rendering, both parameterless and
 * synchronous.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface IFirstFrameRenderingMonitor
    {
        void OnRenderStarted();
        void OnRenderFinished();
    }
}
