/*
 * Per-level data for a city, plus a reward set that holds at most one reward per RewardType.
 * HandleReward is the single path that writes to that set. A reward with a positive amount or item
 * id replaces any earlier one of the same type; any other reward removes that type. The extension
 * methods build single-type rewards, convert DTOs, and filter the set by the same category groups
 * that ClearRewards uses.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.City.Models
{
    public class CityLevelInfo
    {
        public int Level;
        public int AchievementId;
        public int PlayerLevel;
        public int CardCost;
        public int DaubXp;
        public RankRewardsModel[] RanksRewards;
        public double CollectionItemValue;
        public bool IsRare;
        /// <summary>
        /// This exposes the dictionary's live values, so later changes show through it, and the
        /// order is not defined.
        /// </summary>
        public IReadOnlyCollection<RewardModel> Rewards => _rewards.Values;
        private readonly Dictionary<RewardType, RewardModel> _rewards = new Dictionary<RewardType, RewardModel>();

        public void HandleRewards(IEnumerable<RewardModel> rewards)
        {
            foreach (RewardModel reward in rewards)
            {
                HandleReward(reward);
            }
        }

        /// <summary>
        /// Each flag present removes its group's reward types. Removing a type that is not stored
        /// does nothing.
        /// </summary>
        public void ClearRewards(RewardCategories categories = RewardCategories.All)
        {
            if (categories.HasFlag(RewardCategories.Currency))
            {
                _rewards.Remove(RewardType.Credits);
                _rewards.Remove(RewardType.DailyCredits);
                _rewards.Remove(RewardType.Coins);
                _rewards.Remove(RewardType.DailyCoins);
            }
            if (categories.HasFlag(RewardCategories.Others))
            {
                _rewards.Remove(RewardType.Frame);
                _rewards.Remove(RewardType.Dauber);
            }
            if (categories.HasFlag(RewardCategories.Stars))
            {
                _rewards.Remove(RewardType.Stars);
            } 
        }

        public bool TryGetReward(RewardType type, out RewardModel reward)
        {
            return _rewards.TryGetValue(type, out reward);
        }

        public void HandleReward(RewardModel reward)
        {
            // Amount 0 with ItemId 0 removes the type, and so does a negative amount with no item.
            // Amount 5 keeps or replaces it.
            if (reward.Amount > 0 || reward.ItemId > 0)
            {
                _rewards[reward.Type] = reward;
            }
            else
            {
                _rewards.Remove(reward.Type);
            }
        }
    }

    public static class CityLevelInfoExtensions
    {
        /// <summary>
        /// The item id is 0, so passing an amount of 0 clears the Credits reward rather than
        /// storing it.
        /// </summary>
        public static void HandleCreditsReward(this CityLevelInfo @this, long amount)
        {
            HandleReward(@this, RewardType.Credits, amount, 0);
        }

        public static void HandleDailyCreditsReward(this CityLevelInfo @this, long amount)
        {
            HandleReward(@this, RewardType.DailyCredits, amount, 0);
        }

        public static void HandleCoinsReward(this CityLevelInfo @this, long amount)
        {
            HandleReward(@this, RewardType.Coins, amount, 0);
        }

        public static void HandleDailyCoinsReward(this CityLevelInfo @this, long amount)
        {
            HandleReward(@this, RewardType.DailyCoins, amount, 0);
        }

        public static void HandleStarsReward(this CityLevelInfo @this, long amount)
        {
            HandleReward(@this, RewardType.Stars, amount, 0);
        }

        /// <summary>
        /// The amount is 0, so only a positive item id keeps a Frame reward.
        /// </summary>
        public static void HandleFrameReward(this CityLevelInfo @this, int itemId)
        {
            HandleReward(@this, RewardType.Frame, 0, itemId);
        }

        public static void HandleDauberReward(this CityLevelInfo @this, int itemId)
        {
            HandleReward(@this, RewardType.Dauber, 0, itemId);
        }

        public static void HandleRewards(this CityLevelInfo @this, IEnumerable<RewardDto> rewards)
        {
            // Each DTO goes through RewardDataConverter.ToModel and then the same
            // replace-or-remove rule. When two DTOs share a type, the later one wins.
            @this.HandleRewards(rewards.Select(RewardDataConverter.ToModel));
        }

        public static IEnumerable<RewardModel> GetCurrencyRewards(this CityLevelInfo @this)
        {
            return @this.Rewards.Where(r => r.Type.In(RewardType.Credits, RewardType.DailyCredits, RewardType.Coins, RewardType.DailyCoins));
        }

        public static IEnumerable<RewardModel> GetItemRewards(this CityLevelInfo @this)
        {
            return @this.Rewards.Where(r => r.Type.In(RewardType.Frame, RewardType.Dauber));
        }

        public static IEnumerable<RewardModel> GetStarsRewards(this CityLevelInfo @this)
        {
            return @this.Rewards.Where(r => r.Type.In(RewardType.Stars));
        }

        /// <summary>
        /// The Stars reward stays in place while the currency and item groups are removed.
        /// </summary>
        public static void ClearRewardsExceptStars(this CityLevelInfo @this)
        {
            @this.ClearRewards(RewardCategories.Currency | RewardCategories.Others);
        }
        
        private static void HandleReward(CityLevelInfo info, RewardType type, long amount, int itemId)
        {
            info.HandleReward(new RewardModel{Type = type, Amount = amount, ItemId = itemId});
        }
    }
}
