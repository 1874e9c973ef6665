/*
 * Sorts a flat reward array into a CollectRewardsPopupContext. It first picks out priority
 * rewards: elite subscriptions, elite boosts and tournament entries. Every other reward is then
 * put into one group by type. Star rewards are dropped, and priority rewards are skipped in the
 * second pass so none is placed twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Subscriptions.Elite;
using BB.Utils;

namespace BB.Features.Rewards
{
    internal class CollectRewardsPopupContextCreator : ICollectRewardsPopupContextCreator
    {
        private static readonly RewardType[] IgnoreRewards = new RewardType[] { RewardType.Stars };
        /// <summary>
        /// The order of these predicates sets the order of PriorityRewards. All matches of the
        /// first predicate come before all matches of the second, and so on.
        /// </summary>
        private static readonly Func<RewardModel, bool>[] PrioritizedRewardFuncs = new Func<RewardModel, bool>[]
        {
            r => r.IsEliteSubscription(),
            r => r.IsEliteBoost(),
            r => r.Type == RewardType.TournamentEntry,
        };

        public CollectRewardsPopupContext Create(RewardModel[] rewards)
        {
            var context = new CollectRewardsPopupContext();

            //first process prioritized rewards
            var prioritizedRewards = GetPrioritizedRewards(rewards);
            foreach (var prioritizedReward in prioritizedRewards)
            {
                context.PriorityRewards.Add(prioritizedReward);
            }

            //then process everything else
            foreach (var reward in rewards)
            {
                // Stars and rewards already placed among priority rewards are skipped. A
                // tournament entry with a negative amount is not prioritized, so it lands in
                // SingleRewards instead.
                var rewardHandled = reward.Type.In(IgnoreRewards) || prioritizedRewards.Contains(reward);
                if (!rewardHandled)
                {
                    if (reward.Type == RewardType.Powerups)
                    {
                        var powerUpType = (PowerUpType)reward.ItemId;
                        // Power-ups are kept as amounts keyed by power-up type instead of as
                        // reward objects.
                        context.PowerUpAmount.AddOrSet(powerUpType, reward.Amount);
                    }
                    else if (reward.Type == RewardType.StatusPoints)
                    {
                        // Only one status-points reward is kept, and a later one in the array
                        // replaces an earlier one. The same holds for reward credits below.
                        context.StatusPointsReward = reward;
                    }
                    else if (reward.Type == RewardType.RewardCredits)
                    {
                        context.RewardCreditsReward = reward;
                    }
                    else if (reward.IsDoubleDiceRewardContainer())
                    {
                        // Only the first inner reward of a double-dice container is shown. First()
                        // throws if the container has no inner rewards.
                        context.SingleRewards.Add(reward.Options.Rewards.First());
                    }
                    else
                    {
                        context.SingleRewards.Add(reward);
                    }
                }
            }

            return context;
        }

        /// <summary>
        /// Example: [Coins, TournamentEntry(amount 1), EliteBoost] gives [EliteBoost,
        /// TournamentEntry], because the boost predicate runs before the tournament one.
        /// </summary>
        private static RewardModel[] GetPrioritizedRewards(RewardModel[] rewards)
        {
            var prioritizedRewards = new List<RewardModel>();
            foreach (var func in PrioritizedRewardFuncs)
            {
                foreach (var reward in rewards)
                {
                    if (reward.Amount >= 0 && func(reward))
                    {
                        prioritizedRewards.Add(reward);
                    }
                }
            }

            return prioritizedRewards.ToArray();
        }
    }
}
