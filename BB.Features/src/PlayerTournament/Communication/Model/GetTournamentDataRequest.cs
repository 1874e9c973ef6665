/*
 * Authenticated request naming a tournament by integer id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.PlayerTournament.Communication.Model
{
    public class GetTournamentDataRequest : AuthenticatedRequestBase
    {
        public int tournament_id;
    }
}
