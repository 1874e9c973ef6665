/*
 * Mutable room description combining ids, city, segment and protocol flags, game type and access
 * token.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class RoomModel
	{
		public int RoomId;
		public string RoomName;
		public int CityId;
		public bool IsNewSegment;
		public string GameId;
		public bool IsExtendedRoundProcessingActive;
		public string GameType;
		public bool IsV2ProtocolEnabled;
		public string AccessToken;
	}
}
