using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// Builds the card model from the card the server sends for the session's round: one cell per
    /// square's data in the server's order (its index is its place), and one cell mod per square that
    /// carries a modifier, looked up by the server's name in BingoCardsConstants.BingoModifiersMap.
    /// </summary>
    internal class BingoCardsDataConverter : IBingoCardsDataConverter
    {
        private readonly IBingoSession _bingoSession;

        public BingoCardsDataConverter(IBingoSession bingoSession)
        {
            _bingoSession = bingoSession;
        }

        public BingoCardModel ToModel(BingoCardDataModel dto)
        {
            var cells = dto.squareData.Select((cell, index) => new CellModel(index, cell.number, cell.hidden)).ToList();
            var mods = (dto.squares ?? new BingoSquareDataModel[0])
                .Where(square => square.mod != null)
                .Select(square => new CellModModel(BingoCardsConstants.BingoModifiersMap[square.mod.id], square.id, square.mod.Parameter ?? string.Empty))
                .ToList();

            return new BingoCardModel(mods, dto.cardId, cells, dto.collectionId, _bingoSession.Round.Id, dto.columnCount, dto.rowCount,
                dto.hiddenSquaresPerRowCount);
        }
    }
}
