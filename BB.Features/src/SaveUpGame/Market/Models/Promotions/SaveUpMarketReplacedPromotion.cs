/*
 * Promotion tagged Replaced; Count comes from the count field of the behavior data.
 */
namespace BB.Features.SaveUpGame.Market.Models.Promotions
{
    internal class SaveUpMarketReplacedPromotion : SaveUpMarketPromotionBase
    {
        public readonly int Count;

        public SaveUpMarketReplacedPromotion(int count) : base(SaveUpOfferAttributeType.Replaced)
        {
            Count = count;
        }
    }
}
