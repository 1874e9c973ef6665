/*
 * Remaps the card's cell indexes after a communal symbol shift, then rebuilds the cell lookups by
 * ball number and by index.
 */
using System.Linq;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolBingoCard : BingoCard, ICommunalSymbolBingoCard
    {
        public CommunalSymbolBingoCard(ICommunalSymbolCardView view,
            BingoCardModel bingoCardModel,
            ICardCellFactory cardCellFactory) : base(view, bingoCardModel, cardCellFactory)
        {
        }

        public void UpdateCellIndexes(CommunalSymbolCardEffectModel cardEffectModel)
        {
            Cells.ForEach(cell =>
            {
                // Cells missing from the map keep their index; with a map {3→8, 8→13}, cell 3
                // becomes 8 and cell 8 becomes 13.
                if (cardEffectModel.OldNewIndexMap.TryGetValue(cell.Index, out var newIndex))
                {
                    cell.Index = newIndex;
                }
            });
            // ToDictionary throws if two cells share a number or end up with the same index.
            CellsByBallNumbers = Cells.ToDictionary(x => x.Number, x => x);
            CellsByIndexes = Cells.ToDictionary(x => x.Index, x => x);
        }
    }
}
