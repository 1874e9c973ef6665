/*
 * Message payload listing the card ids whose winning patterns are requested.
 */
using BB.Messaging;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Communication
{
	internal class BingoCardWinningPatternsRequest : MessagingServiceRequest
	{
		public int[] cardIds;
	}
}
