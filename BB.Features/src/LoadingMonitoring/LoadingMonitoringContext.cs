/*
 * Mutable state shared by the feature monitoring service, which writes it at each measurement
 * start, and the controller processors, which read its filters; Monitored marks a running
 * measurement.
 */
namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringContext : ILoadingMonitoringContext
    {
        public string[] MonitoredControllers { get; set; }
        public string[] IgnoredControllers { get; set; }
        public string[] MonitoredTaskGraphs { get; set; }
        public string[] MonitoredResponsesDeserialization { get; set; }
        public int TotalReportThresholdMs { get; set; }
        public bool MonitorViews { get; set; }
        public bool Monitored { get; set; }
    }
}
