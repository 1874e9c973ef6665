/*
 * Round freeze payload holding a duration and a server time as integers.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoundFreezeDataModel
	{
		public int durationMs;
		public int serverTimeMs;
	}
}
