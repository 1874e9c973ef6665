/*
 * Room statistics payload with winner, player and card counters.
 */
using System;
using BB.Bingo.Common.Exception;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoomStatsDataModel
	{
		public int WINNER_LIMIT;
		public int WINNER_COUNTER;
		public int PLAYER_COUNT;
		public int CARD_COUNT;

		/// <summary>
		/// Clamped at zero, so a limit of 3 with 5 winners gives 0 rather than -2.
		/// </summary>
		public int BingosLeft => Math.Max(0, WINNER_LIMIT - WINNER_COUNTER);
	}
}
