/*
 * Mutable context in which every member has a getter and a setter: name arrays for controllers,
 * task graphs and responses, an integer threshold and two flags.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface ILoadingMonitoringContext
    {
        string[] MonitoredControllers { get; set; }
        string[] IgnoredControllers { get; set; }
        string[] MonitoredTaskGraphs { get; set; }
        string[] MonitoredResponsesDeserialization { get; set; }
        int TotalReportThresholdMs { get; set; }
        bool MonitorViews { get; set; }
        bool Monitored { get; set; }
    }
}
