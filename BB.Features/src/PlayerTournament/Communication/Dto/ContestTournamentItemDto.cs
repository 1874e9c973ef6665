/*
 * A tournament item's value type, taken from the ResourcePathResolver enum, together with the
 * points it awards.
 */
using BB.Features.PlayerTournament.Common;
using ResourcePathResolver = BB.Features.PlayerTournament.Common.ResourcePathResolver;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class ContestTournamentItemDto
    {
        public ResourcePathResolver.TournamentItemValueType type;
        public int points;
    }
}
