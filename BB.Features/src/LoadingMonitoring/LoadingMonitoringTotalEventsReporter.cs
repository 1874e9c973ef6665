/*
 * Sends a single total report when loading finishes, but only if the whole load took at least the
 * context's threshold. The report body is the base class's time-ordered event list.
 */
using EventStream;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringTotalEventsReporter : TotalEventsReporterBase
    {
        private readonly IEventStream _eventStream;
        private readonly ILoadingMonitoringContext _monitoringContext;

        public LoadingMonitoringTotalEventsReporter(
            IEventStream eventStream,
            LoadingMonitoringEventAggregator eventAggregator,
            ILoadingMonitoringContext monitoringContext) : 
            base(eventAggregator)
        {
            _eventStream = eventStream;
            _monitoringContext = monitoringContext;
        }

        protected override void SendTotalReport()
        {
            var totalTime = LoadingMonitoringTime.SinceStart;
            // For example, with a threshold of 5000 ms, a load of 4.2 s sends nothing, while one
            // of 6 s sends 6.0 and the report.
            if (totalTime.TotalMilliseconds >= _monitoringContext.TotalReportThresholdMs)
            {
                _eventStream.SendAsync(
                    GeneratedEvents.LOADING_MONITORING_REPORT(
                        (float)totalTime.TotalSeconds,
                        PrepareReport()));
            }
        }
    }
}
