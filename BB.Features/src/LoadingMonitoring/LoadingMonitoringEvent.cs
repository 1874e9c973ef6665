/*
 * Immutable record of one measured operation, passed from processors to reporters: a name, a
 * category, and a start and duration in seconds.
 */
namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringEvent
    {
        public readonly string Name;
        public readonly LoadingMonitoringEventCategory Category;
        public readonly double StartTimeSeconds;
        public readonly double DurationSeconds;
    
        public LoadingMonitoringEvent(string name,
            LoadingMonitoringEventCategory category, double startTimeSeconds, double durationSeconds)
        {
            Name = name;
            Category = category;
            StartTimeSeconds = startTimeSeconds;
            DurationSeconds = durationSeconds;
        }

        public override string ToString()
        {
            // Used for log output; the label "seconds" holds the duration.
            return $"name: {Name}, category: {Category}, startTime: {StartTimeSeconds}, seconds: {DurationSeconds}";
        }
    }
}
