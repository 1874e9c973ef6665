/*
 * Transport shape for one card's id and its list of winning patterns.
 */
namespace BB.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos
{
	internal class WinningPatternsDto
	{
		public int cardId;
		public WinningPatternCombinationDto[] patterns;
	}
}
