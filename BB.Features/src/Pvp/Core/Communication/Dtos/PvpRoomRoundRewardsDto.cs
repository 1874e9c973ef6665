/*
 * Two public data classes, where a round's reward record holds its items as type and amount pairs.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    public class PvpRoomRoundRewardsDto
    {
        public string roundId;
        public int ticketsBeforeRound;
        public int ticketsCollected;
        /// <summary>
        /// Each entry is a PvpRoundItemDto, declared below.
        /// </summary>
        public PvpRoundItemDto[] values;
    }

    public class PvpRoundItemDto
    {
        public int type;
        public int amount;
    }
}
