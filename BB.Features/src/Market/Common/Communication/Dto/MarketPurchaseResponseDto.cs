/*
 * Server reply to a purchase: status, refreshed market, rewards in display and in raw form, and
 * features.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Market.Common.Models;

namespace BB.Features.Market.Common.Communication.Dto {
    internal class MarketPurchaseResponseDto : IDataEnumerator<RewardDto> {
        public MarketPurchaseStatus status;
        public MarketDto market;
        public RewardDto[] rewardViews;
        public RewardDto[] rewards;
        public FeatureDto[] features;

        /// <summary>
        /// Yields rewards, not rewardViews, and an empty sequence instead of null, so callers can
        /// iterate without a null check.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() {
            return rewards ?? Core.Utils.Array<RewardDto>.Empty;
        }
    }
}
