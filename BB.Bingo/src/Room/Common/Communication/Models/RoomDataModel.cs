/*
 * ROOM_SETTINGS payload; the connector overwrites room_id and game_id with values from the connect
 * result.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class RoomDataModel
	{
		public bool new_round_processing;
		public string room_name;
		public int room_id;
		public string game_id;
	}
}
