/*
 * Promotion tagged Limited; Count comes from the count field of the behavior data.
 */
namespace BB.Features.SaveUpGame.Market.Models.Promotions
{
    internal class SaveUpMarketLimitedPromotion : SaveUpMarketPromotionBase
    {
        public readonly int Count;

        public SaveUpMarketLimitedPromotion(int count) : base(SaveUpOfferAttributeType.Limited)
        {
            Count = count;
        }
    }
}
