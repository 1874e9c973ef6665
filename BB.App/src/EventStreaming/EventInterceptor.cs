/*
 * Pass-through interceptor: Process returns the same event it receives, so nothing is filtered,
 * dropped or rewritten.
 */
using EventStream;

namespace BB.App.EventStreaming
{
    /// <summary>
    /// Event interceptor.
    /// </summary>
    public class EventInterceptor : IEventInterceptor
    {
        /// <inheritdoc />
        public Event Process(Event @event)
        {
            return @event;
        }
    }
}
