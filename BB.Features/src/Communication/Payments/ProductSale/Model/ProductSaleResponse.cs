/*
 * Sale reply that exposes features and rewards through two explicit IDataEnumerator
 * implementations; null features enumerate as an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

namespace BB.Features.Communication.Payments.ProductSale.Model
{
    public class ProductSaleResponse : IDataEnumerator<RewardDto>, IDataEnumerator<FeatureDto>
    {
        public RewardDto[] rewards;
        public FeatureDto[] features;
        public ulong expired_feature_id;
        public bool first_purchase;

        [JsonIgnore]
        public long RewardsGroupId { get; private set; }

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            return features ?? Enumerable.Empty<FeatureDto>();
        }

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            if (rewards.IsNullOrEmpty())
            {
                return Enumerable.Empty<RewardDto>();
            }

            // The group id is taken from the first reward's Id rather than generated, so repeated
            // enumeration gives the same value. For example, rewards with ids 41 and 42 are both
            // grouped under 41. Null or empty rewards leave it unchanged.
            RewardsGroupId = rewards[0].Id;
            foreach (var dto in rewards)
            {
                dto.GroupId = RewardsGroupId;
            }

            return rewards;
        }
    }
}
