/*
 * One discount on a market offer: its type, its reward-based cost and its data.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class MarketOfferDiscountDto
    {
        public string type;
        public RewardDto[] cost;
        public MarketDiscountDataDto data;
    }
}
