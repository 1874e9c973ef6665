using System;

namespace BB.Features.Market.Common.Models.Promotions
{
    /// <summary>
    /// The localisation key of the title a market promotion type shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MarketPromotionTitleTextAttribute : Attribute
    {
        public readonly string TitleKey;

        public MarketPromotionTitleTextAttribute(string titleKey)
        {
            TitleKey = titleKey;
        }
    }
}
