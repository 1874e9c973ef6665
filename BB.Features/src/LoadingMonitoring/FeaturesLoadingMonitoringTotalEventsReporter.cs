/*
 * Feature-monitoring variant of the total reporter. It gives the base class a filter and a send
 * step; the send step collapses duplicates and posts one FEATURE_REPORT with the elapsed seconds
 * and the prepared report.
 */
using EventStream;

namespace BB.Features.LoadingMonitoring
{
    public class FeaturesLoadingMonitoringTotalEventsReporter : TotalEventsReporterBase, IFeaturesReporter
    {
        private readonly IEventStream _eventStream;
        private readonly IFeaturesLoadingMonitoringSettings _settings;

        public FeaturesLoadingMonitoringTotalEventsReporter(
            IEventStream eventStream, LoadingMonitoringEventAggregator eventAggregator, 
            IFeaturesLoadingMonitoringSettings settings) : base(eventAggregator)
        {
            _eventStream = eventStream;
            _settings = settings;
        }

        protected override void SendTotalReport()
        {
            var timeSpan = LoadingMonitoringTime.SinceStart;
            
            OptimizeDuplicates();
            _eventStream.SendAsync(GeneratedEvents.FEATURE_REPORT((float) timeSpan.TotalSeconds, PrepareReport()));
        }
        
        protected override bool IsValid(LoadingMonitoringEvent @event)
        {
            // Same rule as the separate reporter: operations at or above OperationThresholdMs are
            // kept.
            return LoadingMonitoringUtils.SecondsToMilliseconds(@event.DurationSeconds) >= _settings.OperationThresholdMs;
        }
    }
}
