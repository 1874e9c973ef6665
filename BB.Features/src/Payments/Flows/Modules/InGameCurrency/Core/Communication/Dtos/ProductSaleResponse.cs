/*
 * Carries the server's reply to a currency sale. JSON fills rewards and features, and each array
 * is exposed through its own IDataEnumerator interface.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication.Dtos
{
    /// <summary>Server response to an in-game currency product sale.</summary>
    internal class ProductSaleResponse : IDataEnumerator<RewardDto>, IDataEnumerator<FeatureDto>
    {
        [JsonIgnore]
        public long RewardsGroupId { get; private set; }
        public RewardDto[] rewards;
        public FeatureDto[] features;

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            return features ?? Enumerable.Empty<FeatureDto>();
        }

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            // Null or empty rewards yield nothing and leave RewardsGroupId at 0.
            if (rewards.IsNullOrEmpty()) {
                return Enumerable.Empty<RewardDto>();
            }

            // The first reward's Id becomes the group id for the whole batch. For example, rewards
            // with Ids 41 and 42 both get GroupId 41.
            RewardsGroupId = rewards[0].Id;
            foreach (var reward in rewards) {
                reward.GroupId = RewardsGroupId;
            }

            return rewards;
        }
    }
}
