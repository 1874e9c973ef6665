using BB.Controllers;

namespace BB.Features.LoadingMonitoring
{
    /// <summary>
    /// Watches the state of the controllers the monitored factory builds.
    /// </summary>
    public interface ILoadingMonitoringControllerStateProcessor : IControllerStateObserver, ILoadingMonitoringProcessor
    {
    }
}
