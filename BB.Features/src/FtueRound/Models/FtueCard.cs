/*
 * Holds one card's state in the guided round: its cells, its bingo pattern, daub and mistake
 * counters, missed-bingo hint flags, the reward won and an optional collection item. Cells raise
 * ReadyForDaub and Daubed events, and the card forwards them to its FtueBingoPattern, which
 * records ready and daub progress and marks completed lines.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtueCard
    {
        private IReadOnlyList<FtueCell> _cells;

        public readonly int Index;
        public readonly FtueRoundCollectionItem CollectionItem;

        public FtueCard(int index, FtueRoundCollectionItem collectionItem)
        {
            Index = index;
            CollectionItem = collectionItem;
            BingoPattern = new FtueBingoPattern();
        }

        public FtueBingoPattern BingoPattern { get; }
        public IEnumerable<FtueCell> NotDaubedCells => Cells.Where(c => c.State == FtueCellState.ReadyForDaub);
        public IEnumerable<FtueCell> CellsInPatterns => Cells.Where(c => c.State == FtueCellState.InPattern);

        /// <summary>
        /// Leaves out daubed cells whose modifier is FlyingDaub, unlike TotalDaubsCount.
        /// </summary>
        public int UserDaubsCount => Cells.Count(x => x.IsDaubed && x.Modifier != FtueCellModifiers.FlyingDaub);
        public int TotalDaubsCount => Cells.Count(x => x.IsDaubed);

        public int BadDaubsCount { get; private set; }
        public int BadBingoCount { get; private set; }

        public bool IsInstantWin => Cells.Any(c => c.IsInstantWin && c.IsDaubed);

        public int DaubedXp { get; private set; }

        public bool HasMissedBingoPointer { get; private set; }
        public bool HasMissedBingoFreeze { get; private set; }

        public bool AreAllCellsDaubed => Cells.All(x => x.IsDaubed);

        public FtueBingoReward WonBingoReward { get; set; }

        public IReadOnlyList<FtueCell> Cells
        {
            get => _cells;
            // Each cell takes its card in its constructor, so the card must exist first and the
            // cells are attached here; subscribing at this point routes their events to the
            // pattern.
            set
            {
                _cells = value;
                _cells.ForEach(c => c.ReadyForDaub += OnCellReadyForDaub);
                _cells.ForEach(c => c.Daubed += OnCellDaubed);
            }
        }

        public void AddBadDaub()
        {
            BadDaubsCount++;
        }

        public void AddBadBingo()
        {
            BadBingoCount++;
        }

        public void AddDaubedXp(int xp)
        {
            DaubedXp += xp;
        }

        public void ApplyMissedBingoPointer()
        {
            HasMissedBingoPointer = true;
        }

        public void ApplyMissedBingoFreeze()
        {
            HasMissedBingoFreeze = true;
            // A missed-bingo freeze also sets the pointer flag.
            ApplyMissedBingoPointer();
        }

        public void WinBingo()
        {
            BingoPattern.WinBingo();
            // The collection item is optional; without one, only the pattern's win time is
            // recorded.
            CollectionItem?.Win();
        }

        private void OnCellReadyForDaub(FtueCell cell)
        {
            // The check runs only until the pattern first reports ready, so the ready time keeps
            // its first moment.
            if (!BingoPattern.IsReadyForDaub)
            {
                BingoPattern.CheckPatternIsReadyForDaub(cell, Cells);
            }
        }

        private void OnCellDaubed(FtueCell cell)
        {
            BingoPattern.CheckPatternsDaubed(cell, Cells);
        }
    }
}
