/*
 * Winner list entry pairing a user data id with a rank.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoWinnerUserDataModel
	{
		public int user_data_id;
		public int user_data_rank;
	}
}
