/*
 * Stateless event, reachable only through the shared Default instance because its private
 * constructor blocks any other instance.
 */
using BB.Controllers;

namespace BB.Features.PlayerTournament.Events
{
    internal class CloseTournamentPopupEvent : IEvent
    {
        public static readonly IEvent Default = new CloseTournamentPopupEvent();

        private CloseTournamentPopupEvent() { }
    }
}
