/*
 * A save-up market: its id, its offers and its market-wide discounts.
 */
namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class SaveUpMarketDto
    {
        public int marketId;
        public MarketOfferDto[] offers;
		public MarketDiscountDto[] discounts;
    }
}
