/*
 * Async event with no data; the private constructor leaves Default, which creates a new instance
 * per read, as its only source.
 */
using BB.Controllers;

namespace BB.Features.Blast.Common.Events
{
    internal class ExtraPicksBuyRequestAsyncEvent : AsyncEvent
    {
        ExtraPicksBuyRequestAsyncEvent() { }

        public static ExtraPicksBuyRequestAsyncEvent Default
        {
            get { return new ExtraPicksBuyRequestAsyncEvent(); }
        }
    }
}
