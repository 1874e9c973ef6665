/*
 * Log target that forwards every entry it receives to the event stream as a LOG event, carrying
 * the level name (looked up by the numeric level) and the formatted text.
 */
using EventStream;
using XLog;
using XLog.Formatters;

namespace BB.App.EventStreaming
{
    public class EventStreamLogTarget : Target
    {
        private readonly IEventStream _eventStream;

        public EventStreamLogTarget(IEventStream eventStream) : base(null)
        {
            _eventStream = eventStream;
        }

        public override void Write(Entry entry, IFormatter formatter)
        {
            _eventStream.SendAsync(GeneratedEvents.LOG(LogLevels.Levels[(int) entry.Level], formatter.Format(entry)));
        }
    }
}
