namespace BB.Bingo.Room.Common.Communication.Models
{
	/// <summary>
	/// Balls message: the room update fields plus the called balls as a comma separated string,
	/// the overlap and the optional server time.
	/// </summary>
	public class BingoBallsDataModel : BingoRoomUpdateDataModel
	{
		public string cache;
		public int delta_overlap;
		public int? server_time;
	}
}
