/*
 * Carries one flag, whether a boost is active; Default has it off.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
	internal class DynamicPatternData
	{
		public bool IsBoostActive;

		public DynamicPatternData(bool isBoostActive)
		{
			IsBoostActive = isBoostActive;
		}

		public static DynamicPatternData Default = new DynamicPatternData(isBoostActive: false);
	}
}
