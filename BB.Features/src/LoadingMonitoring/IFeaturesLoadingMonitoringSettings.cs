/*
 * Settings contract for loading monitoring, in which only Enabled can be set; the threshold is an
 * integer count of milliseconds.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface IFeaturesLoadingMonitoringSettings
    {
        bool Enabled { get; set; }
        bool SendSeparateLoadingEvents { get; }
        bool SendTotalReport { get; }
        string[] SeparateLoadingEventsCategories { get; }
        string[] IgnoredControllers { get; }
        int OperationThresholdMs { get; }
    }
}
