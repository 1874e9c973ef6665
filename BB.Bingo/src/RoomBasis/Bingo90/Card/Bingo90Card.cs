/*
 * Bingo 90 card that adds nothing to the shared BingoCard and differs only in requiring the Bingo
 * 90 cell factory type.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
    internal class Bingo90Card : BingoCard, IBingo90Card
    {
        public Bingo90Card(ICardView view, BingoCardModel model, IBingo90CardCellFactory cardCellFactory) : base(view, model, cardCellFactory)
        {
        }
    }
}
