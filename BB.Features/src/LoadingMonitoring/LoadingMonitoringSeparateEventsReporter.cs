/*
 * Forwards each monitoring event to the event stream as its own event while subscribed between
 * Start and Stop. Events are dropped when their category is not in the configured list, or when
 * they are task nodes shorter than the threshold.
 */
using BB.Utils;
using EventStream;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringSeparateEventsReporter : ILoadingMonitoringReporter
    {
        private readonly IEventStream _eventStream;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringSettings _monitoringSettings;

        public LoadingMonitoringSeparateEventsReporter(
            IEventStream eventStream,
            LoadingMonitoringEventAggregator eventAggregator,
            ILoadingMonitoringSettings monitoringSettings)
        {
            _eventStream = eventStream;
            _eventAggregator = eventAggregator;
            _monitoringSettings = monitoringSettings;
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
            var categoryStr = LoadingMonitoringUtils.CategoryToString(@event.Category);
            // A null category list lets every category through. Otherwise the category name must
            // appear in the list, and an unmapped category, which maps to "", would have to be
            // listed as "" to pass.
            if (_monitoringSettings.SeparateLoadingEventsCategories != null &&
                _monitoringSettings.SeparateLoadingEventsCategories.IndexOf(categoryStr) < 0)
            {
                return;
            }

            // For example, a task node lasting 0.012 s is 12 ms, so with TaskNodeThresholdMs at 20
            // it is dropped.
            if (@event.Category == LoadingMonitoringEventCategory.TaskNode &&
                LoadingMonitoringUtils.SecondsToMilliseconds(@event.DurationSeconds) < _monitoringSettings.TaskNodeThresholdMs)
            {
                return;
            }

            // Start and duration are seconds since LoadingMonitoringTime's origin, narrowed to
            // float.
            _eventStream.SendAsync(GeneratedEvents.LOADING_MONITORING_EVENT(
                @event.Name,
                categoryStr,
                (float)@event.StartTimeSeconds,
                (float)@event.DurationSeconds));
        }
    }
}
