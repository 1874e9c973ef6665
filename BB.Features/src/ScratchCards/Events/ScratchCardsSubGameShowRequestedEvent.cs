/*
 * Declares an internal event that carries no data; the private constructor makes the shared
 * Instance its only object.
 */
using BB.Controllers;

namespace BB.Features.ScratchCards.Events
{
    internal class ScratchCardsSubGameShowRequestedEvent : IEvent
    {
        private ScratchCardsSubGameShowRequestedEvent()
        {
        }

        public static readonly ScratchCardsSubGameShowRequestedEvent Instance = new ScratchCardsSubGameShowRequestedEvent();
    }
}
