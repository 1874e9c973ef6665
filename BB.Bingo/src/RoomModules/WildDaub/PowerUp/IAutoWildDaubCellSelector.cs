/*
 * Declares a Try-style choice of an auto wild cell from a read-only collection of bingo cards,
 * returning the ICardCell through the out parameter generatedCard.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
    internal interface IAutoWildDaubCellSelector
    {
        bool TryGenerateAutoWildCell(IReadOnlyCollection<IBingoCard> cards, out ICardCell generatedCard);
    }
}
