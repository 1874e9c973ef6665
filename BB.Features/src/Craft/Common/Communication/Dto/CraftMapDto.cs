/*
 * Data shapes for a craft map: its rounds, each with a round number and reward DTOs.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Craft.Common.Communication.Dto
{
    internal class CraftMapDto
    {
        public CraftMapRoundDto[] rounds;
    }
    
    internal class CraftMapRoundDto
    {
        public int roundNumber;
        public RewardDto[] rewardViews;
    }
}
