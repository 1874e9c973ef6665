/*
 * Pairs a revealed card's type with its data payload.
 */
namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class CardDto
	{
		public CardType type;
		public CardDataDto data;
	}
}
