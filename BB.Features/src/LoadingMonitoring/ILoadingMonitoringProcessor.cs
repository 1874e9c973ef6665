/*
 * Lifecycle contract of parameterless Start and Stop calls, which the events processor extends.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface ILoadingMonitoringProcessor
    {
        void Start();
        void Stop();
    }
}
