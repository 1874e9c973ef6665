/*
 * Holds predicates that classify a RewardModel by its type, event, amounts and options, plus
 * CombineRewards, which folds rewards of the same type into one. The room-XP predicates all share
 * IsRoomXpReward and differ only in the options type string they match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.Common.Extentions
{
    internal static class RewardModelExtensions
    {
        public static bool IsRoundRoomXpReward(this RewardModel @this) => IsRoomXpReward(@this, "card");

        public static bool IsRankRoomXpReward(this RewardModel @this) => IsRoomXpReward(@this, "bingo");

        public static bool IsChestRoomXpReward(this RewardModel @this) => IsRoomXpReward(@this, "chest");

        public static bool IsRoundXpReward(this RewardModel @this) =>
            IsXpReward(@this) && @this.Options.OtherXp > 0;

        public static bool IsRankXpReward(this RewardModel @this) =>
            IsXpReward(@this) && @this.Options.BingoXp > 0;

        /// <summary>
        /// When VipXpReward is null the lifted comparison is false, so such a reward is not VIP XP.
        /// </summary>
        public static bool IsVipXpReward(this RewardModel @this) =>
            IsXpReward(@this) && @this.Options.VipXpReward?.VipXp > 0;

        public static bool IsCurrencyReward(this RewardModel @this) => 
            (@this.Type == RewardType.Credits || @this.Type == RewardType.Coins || @this.Type == RewardType.Gems) && @this.Amount > 0;

        public static bool IsFreeRoundReward(this RewardModel @this) => 
            @this.Type == RewardType.FreeRound && @this.Amount > 0;
        
        /// <summary>
        /// Checks Options.Amount rather than the reward's own Amount, so a room XP reward with zero
        /// option amount does not match.
        /// </summary>
        public static bool IsRoomXpReward(this RewardModel @this, string type) =>
            @this.Type == RewardType.RoomXP && @this.Options.Type == type && @this.Options.Amount > 0;
        
        /// <summary>
        /// An achievement granted for completing an album, as opposed to the album's own rewards.
        /// </summary>
        public static bool IsAlbumAchievementReward(this RewardModel @this) =>
            @this.Event.In(RewardEvent.AlbumCompleted, RewardEvent.AllAlbumsCompleted) &&
            @this.Type == RewardType.Achievement;

        public static bool IsChestReward(this RewardModel @this) =>
            @this.Type.In(RewardType.Chest, RewardType.RoomChest, RewardType.LevelChest);

        public static bool IsXpReward(this RewardModel @this) =>
            @this.Type == RewardType.Xp || @this.Type == RewardType.VIP_XP;

        /// <summary>
        /// Requires a positive ItemId, so a collection-type reward with no item is excluded.
        /// </summary>
        public static bool IsCollectionReward(this RewardModel @this) =>
            @this.ItemId > 0 && (@this.Type == RewardType.CollectionCardItem || @this.Type == RewardType.CardCollectionItem);

        public static bool IsRoundAchievementReward(this RewardModel @this) =>
            @this.Event == RewardEvent.RoundResult && @this.Type == RewardType.BingoCoin;
        
        public static bool IsChefIngredientReward(this RewardModel @this) =>
            @this.Type == RewardType.ChefIngredient;

        /// <summary>
        /// Returns one reward per type, in the enum order of RewardType, as a materialized list.
        /// </summary>
        public static IEnumerable<RewardModel> CombineRewards(this IEnumerable<RewardModel> rewards)
        {
            return rewards
                .GroupBy(g => g.Type)
                .Select(MergeRewardsToOne)
                .OrderBy(x => x.Type)
                .ToList();
        }
        
        private static RewardModel MergeRewardsToOne(IGrouping<RewardType, RewardModel> rewards)
        {
            // Reuses the first reward of the group, so that input object is changed and its other
            // fields stand for the whole group. Two Coins rewards of 5 and 7 give that first
            // object with Amount 12.
            var combinedReward = rewards.First();
            combinedReward.Amount = rewards.Sum(reward => reward.Amount);
            return combinedReward;
        }
    }
}
