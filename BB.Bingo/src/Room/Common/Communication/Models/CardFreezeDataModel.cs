/*
 * Card freeze end time on the local clock, as produced by BingoRoomDataConverter for one card.
 */
using System;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class CardFreezeDataModel
	{
		public int CardId;
		public DateTime FrozenUntilDateTime;

		public CardFreezeDataModel(int cardId, DateTime frozenUntilDateTime)
		{
			CardId = cardId;
			FrozenUntilDateTime = frozenUntilDateTime;
		}
	}
}
