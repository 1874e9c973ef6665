/*
 * Duel result entry for one user: the base user fields plus that user's statistics.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    public class PvpDuelResultsUserDto : PvpUserDto
    {
        public PvpUserStatisticDto stats;
    }
}
