/*
 * One market offer as received: tile size, rewards to show, cost, behaviors, discounts and
 * purchase popup type.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class MarketOfferDto
    {
        public int offerNumber;
		public int tileSize;
		public RewardDto[] rewardViews;
		public RewardDto[] cost;
		public MarketOfferBehaviorDto[] behaviors;
		public MarketOfferDiscountDto[] discounts;
		public string purchasePopupType;
    }
}
