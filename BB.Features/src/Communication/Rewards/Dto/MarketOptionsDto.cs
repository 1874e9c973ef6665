/*
 * Market reward options together with their nested discount data.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class MarketOptionsDto
    {
        public string themeName;
        public string type;
        public int points;
        public MarketDiscountDataDto data;
    }

    public class MarketDiscountDataDto
    {
        public int duration;
        public int percentage;
    }
}
