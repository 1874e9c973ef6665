/*
 * Immutable event that carries one TournamentTab value, set once in the constructor and read
 * through a readonly field.
 */
using BB.Controllers;
using BB.Features.PlayerTournament.Tabs;

namespace BB.Features.PlayerTournament.Events
{
    internal class SwitchTournamentTabEvent : IEvent
    {
        public readonly TournamentTab TournamentTab;

        public SwitchTournamentTabEvent(TournamentTab tournamentTab)
        {
            TournamentTab = tournamentTab;
        }
    }
}
