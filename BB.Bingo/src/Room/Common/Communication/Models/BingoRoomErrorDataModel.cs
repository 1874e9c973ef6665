/*
 * Server error payload carrying only a numeric reason code.
 */
using BB.Bingo.Common.Exception;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoomErrorDataModel
	{
		public int reason_code;
	}
}
