/*
 * Async event with no data; callers construct it directly through its public constructor.
 */
using BB.Controllers;

namespace BB.Features.Blast.Common.Events
{
    internal class OpenMapRequestedAsyncEvent : AsyncEvent
    {
        public OpenMapRequestedAsyncEvent() { }
    }
}
