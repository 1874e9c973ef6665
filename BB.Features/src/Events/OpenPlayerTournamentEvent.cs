/*
 * A ReturnToMapEvent subclass that adds a tournament id and a contest run id, and calls the
 * protected base constructor explicitly.
 */
using BB.Features.Events.SidePanelEvents;

namespace BB.Features.Events
{
    public class OpenPlayerTournamentEvent : ReturnToMapEvent
    {
        public readonly int TournamentId;
        public readonly string ContestRunId;

        public OpenPlayerTournamentEvent(int tournamentId, string contestRunId)
            : base()
        {
            TournamentId = tournamentId;
            ContestRunId = contestRunId;
        }
    }
}
