/*
 * Plain data holder for a PvP multiplier, with sector count, start and current amounts, a jackpot
 * flag and winner rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    public class PvpMultiplierDto
    {
        public int sectorsCount;
        public int startAmount;
        public int amount;
        public bool isJackpot;
        public RewardDto[] winnerRewards;
    }
}
