/*
 * Wire DTOs for the cash payment flow RPCs; the public snake_case fields serialize under their own
 * names as the JSON keys. RedeemResponse also exposes its rewards and features through
 * IDataEnumerator so that generic consumers can enumerate them.
 */
using BB.Features.Communication.Common.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.Rewards.Dto;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos
{
    public class InitiateRequest : AuthenticatedRequestBase
    {
        public string platform;
        public string product_sku;
        public int product_id;
        public string purchase_type;
        public string purchase_context;
        public Dictionary<string, object> context;
    }

    public class InitiateResponse
    {
        public ulong transaction_id;
    }

    public class RedeemRequest : AuthenticatedRequestBase
    {
        public ulong? transaction_id;
        public string platform;
        public Dictionary<string, string> payload;
    }
    
    public class RedeemResponse :
        IDataEnumerator<RewardDto>,
        IDataEnumerator<FeatureDto>
    {
        /// <summary>
        /// Not serialized; it is assigned only when non-empty rewards are enumerated.
        /// </summary>
        [JsonIgnore]
        public long RewardsGroupId { get; private set; }
        
        public TransactionDto transaction;
        public RewardDto[] rewards;
        public FeatureDto[] features;
        public bool first_purchase;
        
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            // A missing features array yields an empty sequence rather than null.
            return features ?? Enumerable.Empty<FeatureDto>();
        }

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            // Null or empty rewards return an empty sequence and leave RewardsGroupId unchanged.
            if (rewards.IsNullOrEmpty())
            {
                return Enumerable.Empty<RewardDto>();
            }

            // Every call generates a new group id and stamps it on each reward, so enumerating
            // twice regroups the same rewards under a freshly generated id.
            RewardsGroupId = RewardGuidGenerator.Generate();
            foreach (var reward in rewards)
            {
                reward.GroupId = RewardsGroupId;
            }

            return rewards;
        }
    }

    public class TransactionDto
    {
        public ulong id;
        public Dictionary<string, object> context;
        public TransactionStateDto state;
    }
    
    public class TransactionStateDto
    {
        public string name;
    }

    public class EventRequest : AuthenticatedRequestBase
    {
        public ulong transaction_id;
        public string name;
        public string description;
    }
}
