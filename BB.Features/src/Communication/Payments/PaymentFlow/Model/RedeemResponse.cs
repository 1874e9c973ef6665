/*
 * Redeem reply that exposes its features and rewards through two explicit IDataEnumerator
 * implementations. Enumerating the rewards stamps every reward with one newly generated group id
 * and records it in RewardsGroupId, which JSON serialization skips.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Payments.PaymentFlow.Dto;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

namespace BB.Features.Communication.Payments.PaymentFlow.Model
{
    public class RedeemResponse : IDataEnumerator<RewardDto>, IDataEnumerator<FeatureDto>
    {
        public TransactionDto transaction;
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
            // Null or empty rewards give an empty sequence and leave RewardsGroupId unchanged.
            if (rewards.IsNullOrEmpty())
            {
                return Enumerable.Empty<RewardDto>();
            }

            // A new id is generated on every enumeration, so a second pass regroups the same
            // rewards under a different id.
            RewardsGroupId = RewardGuidGenerator.Generate();
            foreach (var dto in rewards)
            {
                dto.GroupId = RewardsGroupId;
            }

            return rewards;
        }
    }
}
