/*
 * Counts the tournament rounds available overall and in the current session.
 */
namespace BB.Features.DailyTournaments
{
    public interface ITournamentCounter
    {
        int GetTotalRoundsAvailable();

        int GetRoundsAvailableInCurrentSession();
    }
}
