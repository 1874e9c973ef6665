/*
 * Try-pattern check of one scratch. Given a selection index and the purchase model, it returns a
 * success flag and outputs a summary item model and the matched tiles as ints.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.GemsCards.Common.Models;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    public interface IGemsTilesWinningService
    {
        bool TryProcessScratch(int selectionIndex, MinigamePurchaseCardResultModel purchaseModel, out MinigameSummaryItemModel model, out IReadOnlyList<int> matchedTiles);
    }
}
