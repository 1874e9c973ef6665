/*
 * Collects every monitoring event that passes IsValid from Start until Stop. When LoadingFinished
 * fires, it hands control to the subclass's SendTotalReport, which can build the report text with
 * PrepareReport. Stop unsubscribes and empties the collected list. OptimizeDuplicates can collapse
 * names seen more than DuplicatesMergeTreshold times into one summary event. That event spans from
 * the earliest start to the latest end and is named "[Nx] name", where N is the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BB.Features.LoadingMonitoring
{
    public abstract class TotalEventsReporterBase : ILoadingMonitoringReporter
    {
        /// <summary>
        /// A name is merged only when it occurs more than 10 times, so 11 or more.
        /// </summary>
        private const int DuplicatesMergeTreshold = 10;
        
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly List<LoadingMonitoringEvent> _events;

        protected TotalEventsReporterBase(LoadingMonitoringEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _events = new List<LoadingMonitoringEvent>();
        }
        
        public void Start()
        {
            _eventAggregator.MonitoringEventFired.Subscribe(OnMonitoringEventFired);
            _eventAggregator.LoadingFinished.Subscribe(OnLoadingFinished);
        }

        public void Stop()
        {
            _eventAggregator.MonitoringEventFired.Unsubscribe(OnMonitoringEventFired);
            _eventAggregator.LoadingFinished.Unsubscribe(OnLoadingFinished);
            // Clearing here means a report built after Stop contains no events.
            _events.Clear();
        }

        protected abstract void SendTotalReport();
            
        protected string PrepareReport()
        {
            var sortedEvents = _events.ToArray();
            // The list is copied before sorting, so the collected order is left untouched. This
            // copy is what puts merged events, which were appended at the end, back in time order.
            Array.Sort(sortedEvents, (event1, event2) => event1.StartTimeSeconds.CompareTo(event2.StartTimeSeconds));

            var sb = new StringBuilder();
            foreach (var @event in sortedEvents)
            {
                sb.Append(@event.ToString());
                // Every entry, including the last, is followed by ",\n".
                sb.Append(",\n");
            }
            return sb.ToString();
        }

        protected void OptimizeDuplicates()
        {
            MergeDuplicatedEvents(CountFrequencies());
        }
        
        private Dictionary<string, int> CountFrequencies() 
        {
            var frequency = new Dictionary<string, int>();
            var nameList = _events.ToArray().Select(@event => @event.Name);
            foreach (var name in nameList) 
            {
                if (frequency.ContainsKey(name))
                {
                    frequency[name]++;
                }
                else
                {
                    frequency.Add(name, 1);
                }
            }

            return frequency;
        }

        private void MergeDuplicatedEvents(Dictionary<string, int> eventsFrequencies) 
        {
            foreach (var name in eventsFrequencies.Keys)
            {
                // Names are compared exactly and case-sensitively, as dictionary keys and through
                // string.Equals.
                if (eventsFrequencies[name] > DuplicatesMergeTreshold)
                {
                    LoadingMonitoringEvent sumEvent = null;
                    var startTime = double.MaxValue;
                    var endTime = 0d;
                    // Scanning backwards lets RemoveAt run without skipping the next element.
                    for (var i = _events.Count - 1; i >= 0; i--)
                    {
                        var @event = _events[i];
                        if (@event.Name.Equals(name))
                        {
                            // After the backward scan this holds the matching event with the
                            // lowest index, whose category is used for the merged event.
                            sumEvent = @event; 
                            startTime = Math.Min(startTime, @event.StartTimeSeconds);
                            endTime = Math.Max(endTime, @event.StartTimeSeconds + @event.DurationSeconds);
                            _events.RemoveAt(i);
                        }
                    }

                    if (sumEvent != null)
                    {
                        // For example, 12 events named "A", starting no earlier than 1.0 s and
                        // ending no later than 3.5 s, become "[12x] A" with start 1.0 and duration
                        // 2.5.
                        var mergedEvent = new LoadingMonitoringEvent($"[{eventsFrequencies[name]}x] {sumEvent.Name}",
                            sumEvent.Category, startTime, (endTime - startTime));
                        _events.Add(mergedEvent);
                    }
                }
            }
        }

        /// <summary>
        /// A hook for subclasses to reject events before they are stored; by default every event is
        /// kept.
        /// </summary>
        protected virtual bool IsValid(LoadingMonitoringEvent @event)
        {
            return true;
        }
        
        private void OnLoadingFinished(string name)
        {
            SendTotalReport();
        }

        private void OnMonitoringEventFired(LoadingMonitoringEvent @event)
        {
            if (!IsValid(@event)) return;
            _events.Add(@event);
        }
    }
}
