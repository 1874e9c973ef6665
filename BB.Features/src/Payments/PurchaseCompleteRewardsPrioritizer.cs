using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.Subscriptions.Elite;

namespace BB.Features.Payments
{
    public class PurchaseCompleteRewardsPrioritizer : IPurchaseCompleteRewardsPrioritizer
    {
        /// <summary>
        /// Only rewards matching one of the predicates are returned, in predicate order; within a
        /// group the input order is kept. A reward matching two predicates appears twice, and
        /// negative amounts are dropped.
        /// </summary>
        public RewardModel[] GetPrioritizedRewards(RewardModel[] rewards)
        {
            var result = new List<RewardModel>();

            foreach (var rewardFunc in _prioritizedRewardFuncs)
            {
                foreach (var reward in rewards)
                {
                    if (reward.Amount >= 0
                        && rewardFunc(reward))
                    {
                        result.Add(reward);
                    }
                }
            }
            
            return result.ToArray();
        }

        /// <summary>
        /// The array order sets the output order, so reordering entries changes which reward is
        /// shown first.
        /// </summary>
        private readonly Func<RewardModel, bool>[] _prioritizedRewardFuncs = {
            r => r.IsEliteSubscription(), //elite reward should go first if it is exist in purchase response
            r => r.IsEliteBoost(), //elite boost reward should go second if it is exist in purchase response
            r => r.Type == RewardType.TournamentEntry //tournament entry reward should go third if it is exist in purchase response
        };
    }
}
