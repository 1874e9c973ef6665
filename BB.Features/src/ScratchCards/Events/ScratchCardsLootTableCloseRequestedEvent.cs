/*
 * Declares an internal event that carries no data; the private constructor makes the shared
 * Instance its only object.
 */
using BB.Controllers;

namespace BB.Features.ScratchCards.Events
{
    internal class ScratchCardsLootTableCloseRequestedEvent : IEvent
    {
        private ScratchCardsLootTableCloseRequestedEvent()
        {
        }

        public static readonly ScratchCardsLootTableCloseRequestedEvent Instance = new ScratchCardsLootTableCloseRequestedEvent();
    }
}
