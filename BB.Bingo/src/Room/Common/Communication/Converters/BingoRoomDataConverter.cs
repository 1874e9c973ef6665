/*
 * Converts a server card-freeze message into a local end time by shifting the server's freeze
 * timestamp by the gap between nowDateTime and the server's current time. For example, frozen
 * until 13,000 ms with server now at 10,000 ms gives nowDateTime plus 3 s.
 */
using System;
using BB.Bingo.Room.Common.Communication.Dtos;
using BB.Bingo.Room.Common.Communication.Models;
using BB.MonosyneExt;

namespace BB.Bingo.Room.Common.Communication.Converters
{
	internal class BingoRoomDataConverter : IBingoRoomDataConverter
	{
		public CardFreezeDataModel ConvertToCardFreezeDataModel(CardFreezeDto dto, DateTime nowDateTime)
		{
			var offsetTimestamp = nowDateTime - dto.CurrentServerTimestamp.MillisecondsToDateTime();
			var frozenUntilDateTime = dto.FrozenUntilTimestamp.MillisecondsToDateTime() + offsetTimestamp;
			return new CardFreezeDataModel(dto.CardId, frozenUntilDateTime);
		}
	}
}
