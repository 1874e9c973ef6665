/*
 * Round timer payload carrying a single count.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoundTimerDataModel
	{
		public int count;
	}
}
