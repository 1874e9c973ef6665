/*
 * Extends PvpUserDto with a winner flag for the end of a round.
 */
using BB.Features.Pvp.Core.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpEndRoundUserDto : PvpUserDto
    {
        public bool isWinner;
    }
}
