/*
 * Describes one scripted ball: its number, the column worked out from that number, its position
 * index, the card cells it matches, and a flag that is set once the ball has been received.
 */
using System.Collections.Generic;
using BB.Features.BingoColumn;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtueBall
    {
        public readonly int Number;
        public readonly BingoColumn.BingoColumn Column;

        public readonly int Index;
        public readonly IReadOnlyList<FtueCell> MatchingCells;

        public FtueBall(int number, int index, IReadOnlyList<FtueCell> matchingCells = null)
        {
            Number = number;
            Column = BingoColumnUtils.GetBallColumn(number);
            Index = index;
            // A null argument becomes an empty array, so MatchingCells is never null.
            MatchingCells = matchingCells ?? System.Array.Empty<FtueCell>();
        }

        public bool IsReceived { get; set; }

        public bool HasMatchingCells => !MatchingCells.IsNullOrEmpty();
    }
}
