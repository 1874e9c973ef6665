/*
 * Promotion tagged LockedByPrePurchase, built from the prePurchase behavior tag. OfferNumber holds
 * the offer number given in that behavior's data.
 */
namespace BB.Features.SaveUpGame.Market.Models.Promotions
{
    internal class SaveUpMarketLockedByPrePurchasePromotion : SaveUpMarketPromotionBase
    {
        public readonly int OfferNumber;

        public SaveUpMarketLockedByPrePurchasePromotion(int offerNumber) : base(SaveUpOfferAttributeType.LockedByPrePurchase)
        {
            OfferNumber = offerNumber;
        }
    }
}
