/*
 * One tier as the server sends it. CraftConverter works out the tier count and running symbol
 * total from the sibling tiers.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Craft.Common.Models;

namespace BB.Features.Craft.Common.Communication.Dto
{
    public class CraftTierDto
    {
        public int tierNumber;
        public int symbolsToComplete;
        public int symbolsSpent;
        public CraftTierState state;
        public RewardDto[] rewardViews;
    }
}
