using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Coloring.Common.Models
{
    /// <summary>
    /// The round's side of the event: the items the cards carry, the player's item balance, the
    /// bar's progress before and after the round, the items won, the bars completed and the items
    /// each completed bar gives.
    /// </summary>
    internal class ColoringRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly int ColoringItemBalance;
        public readonly int CurrentProgressValue;
        public readonly int PreviousProgressValue;
        public readonly int TotalWonColoringItems;
        public readonly int BarCompleteCount;
        public readonly int ColoringItemsPerCompletedBar;

        public ColoringRoundModel(IReadOnlyCollection<RoundItemsModel> itemsOnCards, int coloringItemBalance,
            int currentProgressValue, int previousProgressValue, int totalWonColoringItems, int barCompleteCount,
            int coloringItemsPerCompletedBar)
        {
            ItemsOnCards = itemsOnCards;
            ColoringItemBalance = coloringItemBalance;
            CurrentProgressValue = currentProgressValue;
            PreviousProgressValue = previousProgressValue;
            TotalWonColoringItems = totalWonColoringItems;
            BarCompleteCount = barCompleteCount;
            ColoringItemsPerCompletedBar = coloringItemsPerCompletedBar;
        }
    }
}
