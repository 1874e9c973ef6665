/*
 * Has the same Start/Stop shape as the processor contract but is declared separately, not
 * inherited.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface ILoadingMonitoringReporter
    {
        void Start();
        void Stop();
    }
}
