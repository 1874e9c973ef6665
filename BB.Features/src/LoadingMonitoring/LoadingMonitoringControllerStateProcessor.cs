/*
 * Times each controller from its Started state to its Disappeared state and raises a
 * Controller-category monitoring event for that span. Controllers are keyed by type name and
 * filtered through the shared context: any controller in IgnoredControllers is skipped, and when
 * MonitoredControllers is set, only listed ones are tracked. Start and Stop switch recording on
 * and off, and Stop drops any controller still pending.
 */
namespace BB.Features.LoadingMonitoring
{
    using System;
    using System.Diagnostics;
    using BB.Utils;
    using Controllers;
    using Core.Utils;
    using XLog;

    public class LoadingMonitoringControllerStateProcessor : IControllerStateObserver, ILoadingMonitoringControllerStateProcessor
    {
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringContext _monitoringContext;
        /// <summary>
        /// Start time of each tracked controller, keyed by type name, so two live instances of one
        /// type share a single entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, TimeSpan> _controllersStartTime;

        private bool _enabled;
        
        public LoadingMonitoringControllerStateProcessor(LoadingMonitoringEventAggregator eventAggregator, ILoadingMonitoringContext monitoringContext)
        {
            _eventAggregator = eventAggregator;
            _monitoringContext = monitoringContext;

            _controllersStartTime = new ConcurrentDictionary<string, TimeSpan>();
        }

        public void Start()
        {
            _enabled = true;
        }

        public void Stop()
        {
            _enabled = false;
            _controllersStartTime.Clear();
        }
        
        public void StateChanged(ControllerBase controller, ControllerState state)
        {
            if (!_enabled)
            {
                return;
            }
            
            // The runtime type name is used, so subclasses are tracked under their own names.
            var controllerName = controller.GetType().Name;

            switch (state)
            {
                case ControllerState.Started:
                    // A null list applies no filter for that list; an ignored name is skipped even
                    // if it is also monitored.
                    if ((_monitoringContext.IgnoredControllers == null ||
                         _monitoringContext.IgnoredControllers.IndexOf(controllerName) <= -1) &&
                        (_monitoringContext.MonitoredControllers == null ||
                         _monitoringContext.MonitoredControllers.IndexOf(controllerName) > -1))
                    {
                        // TryAdd keeps the first start time if the same type starts again before
                        // disappearing.
                        _controllersStartTime.TryAdd(controllerName, LoadingMonitoringTime.SinceStart);
                    }

                    break;
                case ControllerState.Disappeared:
                    // Controllers that were filtered out, or that started before Start was called,
                    // have no entry and produce no event.
                    if (_controllersStartTime.TryRemove(controllerName, out var startTime))
                    {
                        // Example: a controller started at 2.0 s and disappeared at 3.5 s gives
                        // start time 2.0 and duration 1.5 s.
                        var seconds = LoadingMonitoringTime.SinceStart - startTime;

                        _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(
                            "Execution: " + controllerName,
                            LoadingMonitoringEventCategory.Controller,
                            startTime.TotalSeconds,
                            seconds.TotalSeconds));
                    }

                    break;
            }
        }

        [Conditional("DEBUG")]
        private void HandleControllerRunningState(string name)
        {
            if (_controllersStartTime.TryGetValue(name, out var start))
            {
                var seconds = LoadingMonitoringTime.SinceStart - start;
                _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(
                    "Starting: " + name,
                    LoadingMonitoringEventCategory.Controller,
                    start.TotalSeconds,
                    seconds.TotalSeconds));
            }
        }
    }
}
