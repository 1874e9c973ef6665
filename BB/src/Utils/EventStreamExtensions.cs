/*
 * Returns the event with the key and value added, or unchanged when the value is null.
 */
using EventStream;

namespace BB.Utils
{
    public static class EventStreamExtensions
    {
        public static Event WithNotNull(this Event target, string key, object value)
        {
            return value == null
                ? target
                : target.With(key, value);
        }
    }
}
