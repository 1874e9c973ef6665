/*
 * Tells whether a tournament can be played or is completed, and gives the entry state for a given
 * tournament.
 */
using BB.Features.DailyTournaments.Models;

namespace BB.Features.DailyTournaments
{
    public interface ITournamentStateProvider
    {
        bool CanPlayTournament { get; }
        bool IsCompleted { get; }
        EntryState GetEntryState(TournamentModel tournamentModel);
    }
}
