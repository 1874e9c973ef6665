/*
 * Internal data holder that pairs a maximum credits reward with separate winner and looser reward
 * arrays.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpPaytableDto
    {
        public int maximumCreditsReward;
        public RewardDto[] winnerRewards;
        public RewardDto[] looserRewards;
    }
}
