/*
 * Forwards sending and flushing to the wrapped event stream, and after each send call returns it
 * raises EventStreamEventFired with the same event. If the inner send throws, nothing is raised.
 */
using EventStream;

namespace BB.Features.LoadingMonitoring
{
    public class EventStreamLoadingMonitoringDecorator : IEventStream
    {
        private readonly IEventStream _instance;
        private readonly LoadingMonitoringEventAggregator _monitoringEventAggregator;

        public EventStreamLoadingMonitoringDecorator(IEventStream eventStream, LoadingMonitoringEventAggregator monitoringEventAggregator)
        {
            _instance = eventStream;
            _monitoringEventAggregator = monitoringEventAggregator;
        }

        public void SendAsync(Event eventToSend)
        {
            _instance.SendAsync(eventToSend);
            _monitoringEventAggregator.EventStreamEventFired.Raise(eventToSend);
        }

        public void Flush() => _instance.Flush();
    }
}
