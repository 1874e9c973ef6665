/*
 * Builds launch-funnel and request timings from event-stream events. Each known stage name,
 * compared in lowercase, maps to the stage before it. When a stage arrives, its time is recorded
 * and a LaunchFunnelEvent is raised, spanning from the predecessor's recorded time, or from zero
 * for the first stage. Terminating stages also raise LoadingFinished with an empty name, and
 * listed API_REQUEST methods produce Request events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BB.Features.Resources.Remote;
using Core.Utils;
using EventStream;

namespace BB.Features.LoadingMonitoring
{    
    public class LoadingMonitoringEventsProcessor : ILoadingMonitoringEventsProcessor
    {
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly List<string> _plainRpcMethods;
        private readonly List<string> _terminatingEvents;
        /// <summary>
        /// Keys are stages and values are their predecessors; tutorial_first_frame follows
        /// load_login_start directly, skipping the auth scope and map stages.
        /// </summary>
        private readonly Dictionary<string, string> _eventsSequence;
        private readonly ConcurrentDictionary<string, TimeSpan> _eventsStartTime;

        public LoadingMonitoringEventsProcessor(LoadingMonitoringEventAggregator eventAggregator,
            IRemoteResourceConfigurationSettings resourceConfigurationSettings)
        {
            _eventAggregator = eventAggregator;
            
            _eventsStartTime = new ConcurrentDictionary<string, TimeSpan>();
            _eventsSequence = new Dictionary<string, string>
            {
                {ToInvariant("GAME_INIT"), string.Empty},
                {ToInvariant("INIT_START"), ToInvariant("GAME_INIT")},
                {ToInvariant("LOAD_LOGIN_START"), ToInvariant("INIT_START")},
                {ToInvariant("AUTH_SCOPE_START"), ToInvariant("LOAD_LOGIN_START")},
                {ToInvariant("MAP_OPEN"), ToInvariant("AUTH_SCOPE_START")},
                {ToInvariant("MAP_FIRST_FRAME"), ToInvariant("MAP_OPEN")},
                {ToInvariant("TUTORIAL_FIRST_FRAME"), ToInvariant("LOAD_LOGIN_START")}
            };

            _terminatingEvents = new List<string> {
                ToInvariant("TUTORIAL_FIRST_FRAME"),
                ToInvariant("MAP_FIRST_FRAME")
            };
            
            // Compared against rpc_method values as they are, without lowercasing.
            _plainRpcMethods = new List<string>
            {
                "dynamicconfig",
                resourceConfigurationSettings.MapFileName,
                resourceConfigurationSettings.VersionFileName,
                "static_data.json"
            };
        }

        public void Start()
        {
            _eventAggregator.EventStreamEventFired.Subscribe(OnEventStreamEventFired);
        }
        
        public void Stop()
        {
            _eventAggregator.EventStreamEventFired.Unsubscribe(OnEventStreamEventFired);
        }
        
        public void ProcessLaunchFunnelEvent(string name, TimeSpan sinceAppStart)
        {
            // The name must be a key of the stage map; any other name makes the indexer throw
            // KeyNotFoundException.
            var eventName = ToInvariant(name);

            // TryAdd keeps the first time, so later stages are timed from a repeated stage's first
            // arrival.
            _eventsStartTime.TryAdd(eventName, sinceAppStart);

            var previousEventName = _eventsSequence[eventName];

            if (previousEventName == string.Empty)
            {
                _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(GetEventName(name), 
                    LoadingMonitoringEventCategory.LaunchFunnelEvent, 0, sinceAppStart.TotalSeconds));
            }
            else if (_eventsStartTime.TryGetValue(previousEventName, out var startTime))
            {
                // Reached only when the predecessor has been recorded; otherwise no event is
                // raised, though this stage's time is still stored. Example: init_start at 1.2 s
                // and load_login_start at 3.0 s give start 1.2 and duration 1.8 s.
                var seconds = sinceAppStart - startTime;

                _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(GetEventName(name), 
                    LoadingMonitoringEventCategory.LaunchFunnelEvent, startTime.TotalSeconds, seconds.TotalSeconds));
            }

            if (_terminatingEvents.Contains(eventName))
            {
                _eventAggregator.LoadingFinished.Raise(string.Empty);
            }
        }

        private static string ToInvariant(string name)
        {
            return name.ToLower(CultureInfo.InvariantCulture);
        }
        
        private static string GetEventName(string name)
        {
            return "STAGE: " + name;
        }

        private void OnEventStreamEventFired(Event @event)
        {
            var eventName = @event.Name;
            
            // Only the lookup is lowercased; the original casing is passed on, so the raised event
            // name keeps it.
            if (_eventsSequence.ContainsKey(ToInvariant(eventName)))
            {
                ProcessLaunchFunnelEvent(eventName, LoadingMonitoringTime.SinceStart);
            }
            else if (eventName.Equals("API_REQUEST"))
            {
                var method = @event.Fields.FirstOrDefault(f => f.Key.Equals("rpc_method"));

                if (_plainRpcMethods.Contains<object>(method.Value))
                {
                    // The seconds field is unboxed as float, so it must hold a boxed float; the
                    // request is placed to end at the current time.
                    var seconds = (float)@event.Fields.FirstOrDefault(f => f.Key.Equals("seconds")).Value;
                    
                    _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent($"Request: {method.Value}", 
                        LoadingMonitoringEventCategory.Request, 
                        LoadingMonitoringTime.SinceStart.TotalSeconds - seconds, 
                        seconds));
                }
            }
        }
    }
}
