/*
 * Promotion tagged Elite; IsLocked carries the isLocked flag from the behavior data.
 */
namespace BB.Features.SaveUpGame.Market.Models.Promotions
{
    internal class SaveUpMarketElitePromotion : SaveUpMarketPromotionBase
    {
        public readonly bool IsLocked;

        public SaveUpMarketElitePromotion(bool isLocked) : base(SaveUpOfferAttributeType.Elite)
        {
            IsLocked = isLocked;
        }
    }
}
