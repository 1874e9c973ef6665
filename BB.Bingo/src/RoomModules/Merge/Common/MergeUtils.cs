/*
 * Lets merge flow wait until the modifier on a card cell has been collected.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Utils;
using Core.Utils;

using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal static class MergeUtils
    {
        public static async Task WaitModAnimationAsync(IBingoCard bingoCard, int squareId, CancellationToken token)
        {
            // Only a cell at squareId that has active mods is awaited. If none matches, the task
            // completes at once. Otherwise it waits for that cell's ModCollected event, with the
            // handler detached afterwards and token passed through.
            var cellWithMods =
                bingoCard.Cells.FirstOrDefault(c =>
                    c.Index == squareId && !c.ActiveMods().IsNullOrEmpty());

            if (cellWithMods != null)
                await TaskUtils.OperationResultFromEvent<CellModModel>(
                    a => { cellWithMods.ModCollected += a; },
                    a => { cellWithMods.ModCollected -= a; },
                    token);
        }
    }
}
