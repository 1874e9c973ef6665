/*
 * Result of one Blast round: the items found on cards, the progress value before and after, how
 * many bars were completed, and the extra pick balance before and after.
 */
namespace BB.Bingo.RoomModules.Blast.Common.Models
{
    using Room.Modules.Common.Models;
    using System.Collections.Generic;
    
    internal class BlastRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;

        public readonly int OldProgressValue;
        public readonly int NewProgressValue;
        public readonly int CompletedBarCount;

        public readonly int OldExtraPickBalance;
        /// <summary>
        /// The only writable field, so the new balance can change after construction.
        /// </summary>
        public int NewExtraPickBalance;

        /// <summary>
        /// The constructor takes the new balance before the old one, the reverse of the field
        /// order, so callers must pass them in that order.
        /// </summary>
        public BlastRoundModel(RoundItemsModel[] itemsOnCards, int oldProgressValue, int newProgressValue, int completedBarCount, int newExtraPickBalance, int oldExtraPickBalance)
        {
            ItemsOnCards = itemsOnCards;
            OldProgressValue = oldProgressValue;
            NewProgressValue = newProgressValue;
            CompletedBarCount = completedBarCount;
            NewExtraPickBalance = newExtraPickBalance;
            OldExtraPickBalance = oldExtraPickBalance;
        }
    }
}
