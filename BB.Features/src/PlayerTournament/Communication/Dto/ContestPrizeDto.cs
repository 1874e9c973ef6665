/*
 * One prize tier: the rewards and description for the ranks from startRank to endRank.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class ContestPrizeDto
    {
        public int startRank;
        public int endRank;
        public string description;
        public SkuRewardDto[] rewards;
    }
}
