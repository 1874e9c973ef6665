/*
 * Sorts the winning lines of a purchase into kinds based on their tiles. An item is a chest win or
 * gem win when every tile has that type. Anything else, big wins included, is ordinal. The summary
 * filters its items into ordinal, chest and gem lists.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MinigameSummaryItemModel
    {
        public readonly IReadOnlyList<MinigameCardEntityModel> Entities;

        public MinigameSummaryItemModel(IReadOnlyList<MinigameCardEntityModel> entities, RewardModel currentReward, RewardModel oldReward)
        {
            Entities = entities;
            CurrentReward = currentReward;
            OldReward = oldReward;
        }

        public readonly RewardModel CurrentReward;
        public readonly RewardModel OldReward;
        
        /// <summary>
        /// Throws if CurrentReward is null.
        /// </summary>
        public long Amount => CurrentReward.Amount;
        /// <summary>
        /// Requires exactly three tiles, so [Super,Super,Super] counts but four Supers or two do
        /// not.
        /// </summary>
        public bool IsBigWin => Entities.Count == 3 && Entities.All(e => e.Type == MinigameTileType.Super);
        /// <summary>
        /// With an empty Entities list, both this check and IsGemWin are true, so such an item
        /// counts as chest and gem and never as ordinal.
        /// </summary>
        public bool IsChestWin => Entities.All(e => e.Type == MinigameTileType.Chest);
        public bool IsGemWin => Entities.All(e => e.Type == MinigameTileType.Gem);
        /// <summary>
        /// Mixed lines such as [Gem,Chest,Gem] fall here, and so do Super lines.
        /// </summary>
        public bool IsOrdinalWin => !IsChestWin && !IsGemWin;
    }
    
    public class MinigameSummaryModel
    {
        public readonly IReadOnlyList<MinigameSummaryItemModel> Items;

        public MinigameSummaryModel(IReadOnlyList <MinigameSummaryItemModel> items)
        {
            Items = items;
        }
        
        /// <summary>
        /// Each access runs a new filter and builds a new list, so cache the result when reading it
        /// in a loop.
        /// </summary>
        public IReadOnlyList<MinigameSummaryItemModel> OrdinalWinItems => Items.Where(i => i.IsOrdinalWin).ToList();
        public IReadOnlyList<MinigameSummaryItemModel> ChestItems => Items.Where(i => i.IsChestWin).ToList();
        public IReadOnlyList<MinigameSummaryItemModel> GemsItems => Items.Where(i => i.IsGemWin).ToList();
    }
}
