/*
 * Room update payload with fields named after the server's keys. Nullable fields are left null
 * when the server omits them, which keeps them apart from zero or false. GAME_STATUS is read
 * through a custom StringToEnumConverter.
 */
using BB.Bingo.Common;
using BB.Bingo.Common.Converters;
using BB.Features.BingoGame;
using Newtonsoft.Json;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoomUpdateDataModel
	{
		public int? USERS_QUEUED;
		public int? TIMER;
		public string BALL_RACK;
		public int CARD_COUNT;
		public int delta_start;
		public float? RAMP_TIME;
		public BingoWinnerUserDataModel[] GAME_WINNER_LIST;
		public int? GAME_MINIMUM_PLAYERS;
		public string EXCLUDED;
		public int PLAYER_COUNT;
		public int WINNER_COUNTER;
		public BingoUserDataModel GAME_CURRENT_WINNER;
		public int WINNER_LIMIT;
		public int CARD_TOTAL;
		public BingoUserDataModel[] USERS_DATA;
		public int? COUNT_DOWN;
		public int? COUNT_DOWN_TOTAL;

		public int? DAUB_XP;

		public int[] blitz_events;

		[JsonConverter(typeof(StringToEnumConverter<BingoRoundState>))]
		public BingoRoundState GAME_STATUS;

		public bool? instant_daub_enabled;
		public bool? CAN_JOIN_CURRENT_ROUND;
		public ModeRewardDataModel[] mode_rewards;
	}
}
