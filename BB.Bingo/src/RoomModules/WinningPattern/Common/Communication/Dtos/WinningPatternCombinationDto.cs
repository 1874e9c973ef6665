/*
 * Transport shape for one pattern: its array of cell indexes.
 */
namespace BB.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos
{
	internal class WinningPatternCombinationDto
	{
		public int[] pattern;
	}
}
