/*
 * Transport shape holding the winning pattern entries for each card.
 */
namespace BB.Bingo.RoomModules.WinningPattern.Common.Communication.Dtos
{
	internal class WinningPatternsCardsDto
	{
		public WinningPatternsDto[] cardPatterns;
	}
}
