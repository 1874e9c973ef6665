/*
 * Adds nothing to ICardAnimationView; it gives the good bingo animation its own type.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Common;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo
{
    internal interface IGoodBingoView : ICardAnimationView
    {
    }
}
