/*
 * Promotion details: an optional expiry, a discount percentage and the discounted price views.
 * IsShown is the only mutable member, so the confirmation need of its promotion can be cleared in
 * place.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.Market.Common.Models.Promotions
{
    internal class PromotionDataModel
    {
        public readonly DateTime? ExpiresIn;
        public readonly int Percentage;
        public readonly RewardModel[] PriceViews;

        public PromotionDataModel(
            DateTime? expiresIn,
            int percentage,
            bool isShown,
            RewardModel[] priceViews
        )
        {
            ExpiresIn = expiresIn;
            Percentage = percentage;
            IsShown = isShown;
            PriceViews = priceViews;
        }

        public bool IsShown { get; set; }
    }
}
