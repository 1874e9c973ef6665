namespace BB.Bingo.Room.Common.Communication.Models
{
	/// <summary>
	/// A player who joined or quit the round queue, with the queue size after the change.
	/// </summary>
	public class BingoQueuedUserDataModel : BingoUserDataModel
	{
		public int USERS_QUEUED;
		public int user_city_Id;
	}
}
