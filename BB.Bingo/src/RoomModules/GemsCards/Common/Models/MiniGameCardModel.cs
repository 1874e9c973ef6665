/*
 * Holds one offered minigame card after mapping from its DTO. At construction it also picks out
 * the chest reward from the loot table, so views can read it without searching again.
 */
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MiniGameCardModel
    {
        public readonly int CardId;
        public readonly string Title;
        public readonly string Badge;
        public readonly GemsMinigameCardType Type;
        public readonly MinigameCardPriceModel Price;
        public readonly IReadOnlyList<MinigameCardLootTableItemModel> LootTable;
        public readonly IReadOnlyDictionary<RewardType, Int32> MaxWinByRewardTypes;
        public readonly RewardModel ChestReward;

        public MiniGameCardModel(Int32 cardId, String title, String badge, GemsMinigameCardType type, MinigameCardPriceModel price, IReadOnlyList<MinigameCardLootTableItemModel> lootTable, IReadOnlyDictionary<RewardType, Int32> maxWinByRewardTypes)
        {
            CardId = cardId;
            Title = title;
            Badge = badge;
            Type = type;
            Price = price;
            LootTable = lootTable;
            MaxWinByRewardTypes = maxWinByRewardTypes;
            // This picks the first loot entry whose tiles are all chests, so with [Gem,Gem,Gem]
            // then [Chest,Chest,Chest] it takes the second entry's CurrentReward. The value is
            // null when no entry matches. An entry with no tiles also matches, because All is true
            // on an empty list. A null lootTable throws here.
            ChestReward = LootTable.FirstOrDefault(f => f.Payout.Entities.All(a => a.Type == MinigameTileType.Chest))?.Payout.CurrentReward;
        }
    }
}
