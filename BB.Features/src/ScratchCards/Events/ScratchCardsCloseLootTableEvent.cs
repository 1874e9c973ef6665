/*
 * Declares an event that carries no data; the private constructor makes the shared Instance its
 * only object.
 */
using BB.Controllers;

namespace BB.Features.ScratchCards.Events
{
    public class ScratchCardsCloseLootTableEvent : IEvent
    {
        private ScratchCardsCloseLootTableEvent()
        {
        }

        public static readonly ScratchCardsCloseLootTableEvent Instance = new ScratchCardsCloseLootTableEvent();
    }
}
