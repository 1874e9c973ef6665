/*
 * Result of applying a pass: the rewards granted by the server and the id of the pass that was
 * used, both fixed at construction.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.CollectionPass.Common.Models
{
    public class ApplyCollectionPassResultModel
    {
        public readonly IEnumerable<RewardModel> Rewards;
        public readonly string CollectionPassId;

        public ApplyCollectionPassResultModel(IEnumerable<RewardModel> rewards, string collectionPassId)
        {
            Rewards = rewards;
            CollectionPassId = collectionPassId;
        }

    }
}
