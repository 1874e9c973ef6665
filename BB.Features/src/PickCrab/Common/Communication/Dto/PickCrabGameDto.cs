/*
 * One pick game on the wire. crabs lists every crab, with outcome set only on opened ones, and
 * remainingOutcomes supplies, in order, the outcomes of the rest.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabGameDto
    {
        public int castleNumber;
        public string pickGameStatus;
        public PickCrabItemDto[] crabs;
        public PickCrabItemRewardDto[] remainingOutcomes;
        public RewardDto[] jackpotRewardViews;
        public int extraPickBalance;
        public FeatureDto[] featuresExtraPick;
    }
}
