/*
 * Reply from the coin and dauber purchases. It tags the rewards it holds with a shared group id
 * while it yields them.
 */
using System.Collections.Generic;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.Purchase.Model
{
    public class PurchaseResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;
        [JsonIgnore] public long RewardsGroupId;
        
        public IEnumerable<RewardDto> Enumerate()
        {
            // Because this is an iterator, this line runs when enumeration starts, not when
            // Enumerate() is called. Each new enumeration draws a fresh id and overwrites GroupId
            // on the same RewardDto objects.
            RewardsGroupId = RewardGuidGenerator.Generate();

            if (rewards != null)
            {
                foreach (var r in rewards)
                {
                    r.GroupId = RewardsGroupId;
                    yield return r;
                }
            }
        }
    }
}
