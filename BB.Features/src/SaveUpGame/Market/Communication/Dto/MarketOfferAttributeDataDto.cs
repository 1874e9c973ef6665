/*
 * Attribute data of one market offer behavior, tied to an offer number.
 */
namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class MarketOfferAttributeDataDto
    {
        public int count;
        public bool isLocked;
        public int offerNumber;
    }
}
