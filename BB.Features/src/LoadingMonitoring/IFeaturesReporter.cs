namespace BB.Features.LoadingMonitoring
{
    /// <summary>
    /// A loading monitoring reporter that the features' monitoring service starts and stops.
    /// </summary>
    public interface IFeaturesReporter : ILoadingMonitoringReporter
    {
    }
}
