/*
 * Event asking to leave bingo, carrying an async event the receiver can use to answer back.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    public class BingoExitRequestedEvent : IEvent
    {
        public readonly IAsyncEvent CallbackEvent;

        public BingoExitRequestedEvent(IAsyncEvent callbackEvent)
        {
            CallbackEvent = callbackEvent;
        }
    }
}
