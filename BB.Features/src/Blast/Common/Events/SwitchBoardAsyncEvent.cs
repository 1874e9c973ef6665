/*
 * Async event with no data; the private constructor leaves Default, which builds a new instance on
 * every read, as its only source.
 */
using BB.Controllers;

namespace BB.Features.Blast.Common.Events
{
    internal class SwitchBoardAsyncEvent : AsyncEvent
    {
        SwitchBoardAsyncEvent() { }

        public static SwitchBoardAsyncEvent Default
        {
            get { return new SwitchBoardAsyncEvent(); }
        }
    }
}
