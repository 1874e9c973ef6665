/*
 * Bingo90 card factory that passes a views factory and a function building an IBingo90Card from a
 * view and model to BingoCardsFactory.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	internal class Bingo90CardsFactory : BingoCardsFactory, IBingo90CardsFactory
	{
		public Bingo90CardsFactory(IBingoCardViewsFactory bingoCardViewsFactory, System.Func<ICardView, BingoCardModel, IBingo90Card> bingoCardCreateFunc) : base(bingoCardViewsFactory, bingoCardCreateFunc)
		{
		}
	}
}
