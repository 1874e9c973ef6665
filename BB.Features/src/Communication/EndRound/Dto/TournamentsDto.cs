/*
 * Tournament part of a round result. ProcessRoundResponse collects the rewards of each metadata
 * entry.
 */
using BB.Features.DailyTournaments.Api;

namespace BB.Features.Communication.EndRound.Dto
{
    public class TournamentsDto
    {
        public TournamentDto[] metadata;
        public int[] scores;
    }
}
