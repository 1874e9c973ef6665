/*
 * Collects chest rewards in per-type lists alongside a running count: a chest is added when it is
 * daubed, and the newest chest of a type is removed once it has been shown.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.Models
{
    public class FtueChestProgress
    {
        private readonly Dictionary<RewardType, List<FtueReward>> _chestsByType;
        
        public FtueChestProgress()
        {
            _chestsByType = new Dictionary<RewardType, List<FtueReward>>();
        }
        
        public int CollectedChestsCount { get; private set; }

        public FtueReward GetCurrentChestReward(RewardType rewardType)
        {
            var chests = GetChests(rewardType);
            // Last throws on an empty list, so a chest of this type must have been added first.
            return chests.Last();
        }

        public void AddDaubedChest(FtueReward chestReward)
        {
            CollectedChestsCount++;
            GetChests(chestReward.Type).Add(chestReward);
        }

        public void MarkChestAsShown(RewardType type)
        {
            CollectedChestsCount--;
            var chestsByType = GetChests(type);
            chestsByType.Remove(chestsByType.Last());
        }

        public int GetRewardAmountInChests(RewardType type)
        {
            // For example, two chests of one type with amounts 100 and 50 give 150, and a type
            // never added gives 0.
            return GetChests(type).Select(r => r.Amount).Sum();
        }

        public int GetChestsCount(RewardType type)
        {
            return GetChests(type).Count;
        }

        public List<FtueReward> GetChests(RewardType type)
        {
            // An empty list is created on first access, and the live list is returned, so changes
            // made by callers affect this state.
            if (!_chestsByType.ContainsKey(type))
            {
                _chestsByType.Add(type, new List<FtueReward>());
            }
            return _chestsByType[type];
        }

        public void ReplaceReward(FtueReward oldReward, FtueReward newReward)
        {
            // List.Remove uses default equality, so oldReward must be the same instance; the
            // collected count does not change.
            GetChests(oldReward.Type).Remove(oldReward);
            GetChests(newReward.Type).Add(newReward);
        }
    }
}
