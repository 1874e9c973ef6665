/*
 * Data shape that pairs a discount type tag with its timing and percentage data.
 */
namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    internal class MarketDiscountDto
    {
        public string type;
        public MarketDiscountDataDto data;
    }
}
