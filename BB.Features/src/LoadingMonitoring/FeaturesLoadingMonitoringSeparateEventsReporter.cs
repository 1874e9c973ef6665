/*
 * While the service has it started, sends each individual monitoring event to the event stream as
 * a FEATURE_OPERATION_EVENT, dropping operations shorter than the configured threshold.
 */
using EventStream;

namespace BB.Features.LoadingMonitoring
{
    public class FeaturesLoadingMonitoringSeparateEventsReporter : IFeaturesReporter
    {
        private readonly IEventStream _eventStream;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly IFeaturesLoadingMonitoringSettings _settings;
        
        public FeaturesLoadingMonitoringSeparateEventsReporter(
            IEventStream eventStream, LoadingMonitoringEventAggregator eventAggregator, 
            IFeaturesLoadingMonitoringSettings settings)
        {
            _eventStream = eventStream;
            _eventAggregator = eventAggregator;
            _settings = settings;
        }

        public void Start()
        {
            _eventAggregator.MonitoringEventFired.Subscribe(OnMonitoringEventFired);
        }

        public void Stop()
        {
            _eventAggregator.MonitoringEventFired.Unsubscribe(OnMonitoringEventFired);
        }
        
        private void OnMonitoringEventFired(LoadingMonitoringEvent @event)
        {
            // Events under OperationThresholdMs are dropped, and one at exactly the threshold is
            // sent. With a threshold of 100, a 50 ms event is skipped and a 250 ms event is sent.
            if (LoadingMonitoringUtils.SecondsToMilliseconds(@event.DurationSeconds) < _settings.OperationThresholdMs)
            {
                return;
            }
            
            // Times are narrowed from double to float for the generated event.
            _eventStream.SendAsync(GeneratedEvents.FEATURE_OPERATION_EVENT(@event.Name, 
                @event.Category.ToString(), (float)@event.StartTimeSeconds, (float)@event.DurationSeconds));
        }
    }
}
