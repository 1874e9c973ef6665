/*
 * Immutable per-round state for hidden objects: items placed on cards, symbol counts, level
 * availability, and the active and last levels with their rewards. ItemsOnCards is what the
 * buy-card indicator controller reports as available items.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HiddenObjects.Common.Models
{
    internal class HiddenObjectsRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly int CurrentSymbolsBalance;
        public readonly int TotalWonSymbols;
        public readonly bool IsLevelAvailable;

        public readonly int ActiveLevelNumber;
        public readonly IReadOnlyList<RewardModel> ActiveLevelRewardViews;
        public readonly int LastLevelNumber;
        public readonly IReadOnlyList<RewardModel> LastLevelRewardViews;

        /// <summary>
        /// Arguments come in a different order from the fields: totalWonSymbols comes before
        /// currentSymbolsBalance, so swapping these two ints here still compiles.
        /// </summary>
        public HiddenObjectsRoundModel(IReadOnlyCollection<RoundItemsModel> itemsOnCards, int totalWonSymbols, int currentSymbolsBalance, bool isLevelAvailable, int activeLevelNumber, IReadOnlyList<RewardModel> activeLevelRewardViews, int lastLevelNumber, IReadOnlyList<RewardModel> lastLevelRewardViews)
        {
            ItemsOnCards = itemsOnCards;
            TotalWonSymbols = totalWonSymbols;
            CurrentSymbolsBalance = currentSymbolsBalance;
            IsLevelAvailable = isLevelAvailable;
            ActiveLevelNumber = activeLevelNumber;
            ActiveLevelRewardViews = activeLevelRewardViews;
            LastLevelNumber = lastLevelNumber;
            LastLevelRewardViews = lastLevelRewardViews;
        }
    }
}
