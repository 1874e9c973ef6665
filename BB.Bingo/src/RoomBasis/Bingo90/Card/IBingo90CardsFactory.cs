/*
 * Adds nothing to IBingoCardsFactory; Bingo90Module binds it to Bingo90CardsFactory.
 */
using BB.Bingo.RoomBasis.BingoCards.Common;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	internal interface IBingo90CardsFactory : IBingoCardsFactory
	{
	}
}
