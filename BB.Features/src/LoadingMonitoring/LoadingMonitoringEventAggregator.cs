/*
 * Hub of event sources that ties monitoring together. The public sources carry a feature name for
 * start, finish and cancel. The internal ones carry measured operations, event-stream events, and
 * controller create and build timings between the types of this assembly.
 */
using EventStream;

namespace BB.Features.LoadingMonitoring
{
    using System;
    using Core.Events;

    public class LoadingMonitoringEventAggregator
    {
        public readonly EventSource<string> LoadingFinished = new EventSource<string>();
        public readonly EventSource<string> LoadingCancelled = new EventSource<string>();
        public readonly EventSource<string> FeatureLoadingStarted = new EventSource<string>();

        internal readonly EventSource<LoadingMonitoringEvent> MonitoringEventFired = new EventSource<LoadingMonitoringEvent>();
        internal readonly EventSource<Event> EventStreamEventFired = new EventSource<Event>();
        internal readonly EventSource<(string, TimeSpan)> ControllerCreated = new EventSource<(string, TimeSpan)>();
        internal readonly EventSource<(string, TimeSpan)> ControllerBuilt = new EventSource<(string, TimeSpan)>();
    }
}
