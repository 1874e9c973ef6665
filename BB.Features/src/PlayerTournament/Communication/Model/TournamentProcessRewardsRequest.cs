/*
 * Authenticated request naming the tournament whose rewards are processed.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.PlayerTournament.Communication.Model
{
    public class TournamentProcessRewardsRequest : AuthenticatedRequestBase
    {
        public int tournamentId;
    }
}
