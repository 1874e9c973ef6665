/*
 * Tracks one card's bingo: when a winning line first becomes fully marked, when a line becomes
 * fully daubed, and when the bingo is won. The card's cell event handlers pass in the changed cell
 * and the card's cells. Only the lines through that cell are checked: its row, its column, and the
 * corner or diagonal groups it belongs to. A daubed instant-win cell counts on its own. When a
 * line is fully daubed, its cells are moved to InPattern.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtueBingoPattern
    {
        /// <summary>
        /// A default DateTime means the time has not been recorded yet, and the IsReadyForDaub and
        /// IsWon properties test against that default.
        /// </summary>
        private System.DateTime _bingoReadyTime;
        private System.DateTime _bingoWonTime;

        public bool IsReadyForDaub => _bingoReadyTime != default(System.DateTime);
        public bool IsDaubed { get; private set; }
        public bool IsWon => _bingoWonTime != default(System.DateTime);

        public void WinBingo()
        {
            _bingoWonTime = Time.Now;
        }

        public void CheckPatternIsReadyForDaub(FtueCell cell, IReadOnlyList<FtueCell> allCells)
        {
            // Any state other than None counts, so ready, daubed and in-pattern cells all complete
            // a line. For example, if four cells of a row are already ready and this fifth cell
            // becomes ready, the ready time is set.
            if (CheckInstantWin(cell, x => x.State != FtueCellState.None) ||
                IsPatternReady(cell, allCells, x => x.State != FtueCellState.None))
            {
                _bingoReadyTime = Time.Now;
            }
        }

        public float? GetTimeFromBingoReady()
        {
            // Returns null until WinBingo has been called.
            if (!IsWon)
                return default;

            return (float) (_bingoWonTime - _bingoReadyTime).TotalSeconds;
        }

        public void CheckPatternsDaubed(FtueCell cell, IReadOnlyList<FtueCell> allCells)
        {
            if (CheckInstantWin(cell, x => x.IsDaubed) ||
                IsPatternReady(cell, allCells, x => x.IsDaubed))
            {
                IsDaubed = true;
                // MarkInPattern keeps IsDaubed true, so the lazily evaluated All check still holds
                // while the cells are being marked.
                GetAllPossibleBingoPatterns(cell, allCells)
                    .Where(x => x.All(c => c.IsDaubed))
                    .SelectMany(c => c)
                    .ForEach(c => c.MarkInPattern());
            }
        }

        public bool IsCentralCellInPattern(IEnumerable<FtueCell> cells)
        {
            // The sequence is materialized once so that the four All checks do not re-run the
            // query; an empty sequence returns true.
            cells = cells.ToList();
            return cells.All(c => c.Type.HasFlag(FtueCellType.LeftDiagonal)) ||
                   cells.All(c => c.Type.HasFlag(FtueCellType.RightDiagonal)) ||
                   cells.All(c => c.Type.HasFlag(FtueCellType.CentralRow)) ||
                   cells.All(c => c.Type.HasFlag(FtueCellType.CentralColumn));
        }

        private static bool CheckInstantWin(FtueCell cell, System.Func<FtueCell, bool> predicate)
        {
            return cell.IsInstantWin && predicate(cell);
        }

        private static bool IsPatternReady(FtueCell cell, IReadOnlyList<FtueCell> allCells,
            System.Func<FtueCell, bool> predicate)
        {
            return GetAllPossibleBingoPatterns(cell, allCells).Any(x => x.All(predicate));
        }

        private static IEnumerable<IEnumerable<FtueCell>> GetAllPossibleBingoPatterns(FtueCell cell,
            IReadOnlyList<FtueCell> allCells)
        {
            // The row and column are always yielded, while the corner and diagonal groups are
            // yielded only when the cell carries that flag; each result is a deferred query over
            // allCells.
            if (cell.Type.HasFlag(FtueCellType.Corner))
                yield return allCells.Where(c => c.Type.HasFlag(FtueCellType.Corner));

            if (cell.Type.HasFlag(FtueCellType.LeftDiagonal))
                yield return allCells.Where(c => c.Type.HasFlag(FtueCellType.LeftDiagonal));

            if (cell.Type.HasFlag(FtueCellType.RightDiagonal))
                yield return allCells.Where(c => c.Type.HasFlag(FtueCellType.RightDiagonal));

            yield return allCells.Where(c => c.MatrixIndex.Row == cell.MatrixIndex.Row);
            yield return allCells.Where(c => c.MatrixIndex.Column == cell.MatrixIndex.Column);
        }
    }
}
