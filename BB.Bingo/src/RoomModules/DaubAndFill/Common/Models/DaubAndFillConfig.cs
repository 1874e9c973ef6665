/*
 * Animation timings in milliseconds. Default sets 500 ms for the round item fly and for the
 * side-bar fill, and 250 ms as the increment for the fly daub action.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	internal class DaubAndFillConfig
	{
		public static DaubAndFillConfig Default = new DaubAndFillConfig
		{
			RoundItemFlyDurationMs = 500,
			RoundSideBarFillDurationMs = 500,
			IncrementFlyDaubActionDurationMs = 250
		};

		public int RoundItemFlyDurationMs;
		public int RoundSideBarFillDurationMs;
		public int IncrementFlyDaubActionDurationMs;
	}
}
