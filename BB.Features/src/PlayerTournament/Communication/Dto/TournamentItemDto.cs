/*
 * An item type with the points it is worth, in tournament API naming.
 */
using BB.Features.PlayerTournament.Common;
using ResourcePathResolver = BB.Features.PlayerTournament.Common.ResourcePathResolver;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class TournamentItemDto
    {
        public ResourcePathResolver.TournamentItemValueType item_type;
        public int points;
    }
}
