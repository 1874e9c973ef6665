/*
 * Holds one tile action's payload: rewards and how they are shown, a promo, a step count, a skin
 * type and a target tile index.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Dtos.GetData.Actions
{
    public class TileActionDataDto
    {
        public RewardDto[] rewards;
        public RewardActionViewType viewType;
        public RewardActionPromoDto promo;
        public int steps;
        public UpdateProgressSkinType skinType;
        public int destinationTileIndex;
    }
}
