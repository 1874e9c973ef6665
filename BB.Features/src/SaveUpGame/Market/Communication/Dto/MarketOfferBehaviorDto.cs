/*
 * One market offer behavior: its type string and attribute data.
 */
namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class MarketOfferBehaviorDto
    {
        public string type;
        public MarketOfferAttributeDataDto data;
    }
}
