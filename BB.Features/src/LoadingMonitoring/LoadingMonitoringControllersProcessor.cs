/*
 * Measures controller creation. ControllerCreated records a first time span per controller name,
 * and ControllerBuilt adds a second span to it and raises a Controller-category event for the sum.
 * The processor listens only between Start and Stop, and Stop discards names that were created but
 * not yet built.
 */
namespace BB.Features.LoadingMonitoring
{
    using System;
    using BB.Utils;
    using Core.Utils;
    
    public class LoadingMonitoringControllersProcessor : ILoadingMonitoringProcessor
    {
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringContext _monitoringContext;
        private readonly ConcurrentDictionary<string, TimeSpan> _controllersCreateDuration;
        
        public LoadingMonitoringControllersProcessor(LoadingMonitoringEventAggregator eventAggregator, ILoadingMonitoringContext monitoringContext)
        {
            _eventAggregator = eventAggregator;
            _monitoringContext = monitoringContext;

            _controllersCreateDuration = new ConcurrentDictionary<string, TimeSpan>();
        }

        public void Start()
        {
            _eventAggregator.ControllerCreated.Subscribe(OnControllerCreated);
            _eventAggregator.ControllerBuilt.Subscribe(OnControllerBuilt);
        }

        public void Stop()
        {
            _eventAggregator.ControllerCreated.Unsubscribe(OnControllerCreated);
            _eventAggregator.ControllerBuilt.Unsubscribe(OnControllerBuilt);
            _controllersCreateDuration.Clear();
        }

        private void OnControllerCreated((string, TimeSpan) details)
        {
            // Ignored names are rejected first, so a name in both lists is not tracked; a null
            // MonitoredControllers lets every other name through.
            if (_monitoringContext.IgnoredControllers != null && 
                _monitoringContext.IgnoredControllers.IndexOf(details.Item1) > -1)
            {
                return;
            }
            
            if (_monitoringContext.MonitoredControllers == null || 
                _monitoringContext.MonitoredControllers.IndexOf(details.Item1) > -1)
            {
                // TryAdd keeps the first span if a name is created twice before being built.
                _controllersCreateDuration.TryAdd(details.Item1, details.Item2);
            }
        }
        
        private void OnControllerBuilt((string, TimeSpan) details)
        {
            if (_controllersCreateDuration.TryRemove(details.Item1, out var start))
            {
                // The two spans are summed and the start is placed that far before now. Example:
                // 0.2 s plus 0.3 s gives a 0.5 s event starting 0.5 s before SinceStart.
                var timeSpent = start + details.Item2;
                _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(
                    "Create: " + details.Item1,
                    LoadingMonitoringEventCategory.Controller,
                    (LoadingMonitoringTime.SinceStart - timeSpent).TotalSeconds,
                    timeSpent.TotalSeconds));
            }
        }
    }
}
