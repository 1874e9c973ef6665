/*
 * Adds nothing to IBingoCard; Bingo90Module binds it to Bingo90Card.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
    internal interface IBingo90Card : IBingoCard
    {
    }
}
