/*
 * Holds the state of one card. Identity and layout fields are fixed at construction, while Mods
 * and IsActive change as the card is played.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    public class BingoCardModel
    {
        /// <summary>
        /// This field is not readonly because UpdateModsAsync replaces the whole list.
        /// </summary>
        public IReadOnlyCollection<CellModModel> Mods;
        public readonly int CardId;
        public readonly string RoundId;
        public readonly IReadOnlyList<CellModel> Cells;
        public readonly int CollectionId;
        public readonly int ColumnsCount;
        public readonly int RowsCount;
        public readonly IReadOnlyList<int> HiddenCellsPerRowCount;
        /// <summary>
        /// Starts false. ActivateAsync sets it and Deactivate clears it.
        /// </summary>
        public bool IsActive;

        public BingoCardModel(IReadOnlyCollection<CellModModel> mods, int cardId, IReadOnlyList<CellModel> cells, int collectionId, string roundId,
            int columnsCount, int rowsCount, IReadOnlyList<int> hiddenCellsPerRowCount)
        {
            Mods = mods;
            CardId = cardId;
            RoundId = roundId;
            Cells = cells;
            CollectionId = collectionId;
            ColumnsCount = columnsCount;
            RowsCount = rowsCount;
            HiddenCellsPerRowCount = hiddenCellsPerRowCount;
        }
    }
}
