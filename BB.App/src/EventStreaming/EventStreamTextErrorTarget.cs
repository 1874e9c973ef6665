/*
 * Log target that sends entries to the event stream as ERROR events with code -1, the entry's
 * category name and its logger tag. Exception details are added when the entry has an exception.
 */
using BB.Logging;
using BB.Utils;
using EventStream;
using XLog;
using XLog.Formatters;

namespace BB.App.EventStreaming
{
    public class EventStreamTextErrorTarget : Target
    {
        private const int UiEngineLogPercent = 4;

        private readonly IEventStream _eventStream;
        private readonly IAmbientContext _ambientContext;

        public EventStreamTextErrorTarget(IEventStream eventStream, IAmbientContext ambientContext) : base(null)
        {
            _eventStream = eventStream;
            _ambientContext = ambientContext;
        }

        public override void Write(Entry entry, IFormatter formatter)
        {
            // UiEngine entries are dropped unless the user seed is below 4: a seed of 3 is sent,
            // while 4 is dropped. Entries in other categories always pass this check.
            if ((entry.Category & LogCategory.UiEngine) == LogCategory.UiEngine && _ambientContext.UserSeed >= UiEngineLogPercent) return;

            var logTag = $"Logger tag: {entry.Tag}";
            if (entry.Exception != null)
            {
                var exceptionDetails = ExceptionUtils.GetExceptionDetails(entry.Exception);
                _eventStream.SendAsync(GeneratedEvents.ERROR(-1, entry.Message, entry.GetLogCategoryName(), exceptionDetails, null, logTag));
            }
            else
            {
                _eventStream.SendAsync(GeneratedEvents.ERROR(-1, entry.Message, entry.GetLogCategoryName(), null, null, logTag));
            }
        }
    }
}
