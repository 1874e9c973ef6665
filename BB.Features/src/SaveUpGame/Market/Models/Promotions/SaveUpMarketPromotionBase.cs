/*
 * Base class for offer promotions. Each subclass fixes Type in its constructor, so consumers can
 * check Type before casting.
 */
namespace BB.Features.SaveUpGame.Market.Models.Promotions
{
    internal abstract class SaveUpMarketPromotionBase
    {
        public readonly SaveUpOfferAttributeType Type;

        protected SaveUpMarketPromotionBase(SaveUpOfferAttributeType type)
        {
            Type = type;
        }
    }
}
