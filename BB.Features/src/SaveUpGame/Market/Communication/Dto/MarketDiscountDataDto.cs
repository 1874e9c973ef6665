/*
 * Data shape of a discount's optional start and end timestamps and its percentage.
 */
namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    internal class MarketDiscountDataDto
    {
        public long? startDate;
        public long? endDate;
        public float percentage;
    }
}
