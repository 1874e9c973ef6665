/*
 * Keeps reward totals keyed by type and item id in a dictionary it is given and writes to
 * directly, not a copy of it. AddRewardAmount folds a reward in, and GetRewardAmount reads a total
 * back.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Bee.Common
{
    internal class BeeRewardAmountsSet
    {
        private readonly Dictionary<string, long> _rewardAmounts;

        public BeeRewardAmountsSet(Dictionary<string, long> rewardAmounts)
        {
            _rewardAmounts = rewardAmounts;
        }

        public long GetRewardAmount(RewardModel rewardModel)
        {
            var key = GetRewardKey(rewardModel);

            // This throws KeyNotFoundException for a reward that was never added.
            return _rewardAmounts[key];
        }

        public void AddRewardAmount(RewardModel rewardModel)
        {
            var key = GetRewardKey(rewardModel);
            // Coins and Gems add their Amount. BonusItems add 0 but still create the entry. Every
            // other type adds 1, so two Gems rewards of 5 and 10 total 15, while two rewards of
            // another type total 2.
            var initialRewardAmount = GetInitialRewardAmount(rewardModel);

            if (_rewardAmounts.ContainsKey(key))
            {
                _rewardAmounts[key] += initialRewardAmount;
            }
            else
            {
                _rewardAmounts.Add(key, initialRewardAmount);
            }
        }

        private static string GetRewardKey(RewardModel rewardModel)
        {
            return $"{rewardModel.Type}{rewardModel.ItemId}";
        }

        private static long GetInitialRewardAmount(RewardModel rewardModel)
        {
            switch (rewardModel.Type)
            {
                case RewardType.Coins:
                case RewardType.Gems:
                    return rewardModel.Amount;
                case RewardType.BonusItems:
                    return 0;
                default:
                    return 1;
            }
        }
    }
}
