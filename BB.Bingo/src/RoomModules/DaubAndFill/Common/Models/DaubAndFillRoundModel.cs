/*
 * Round flags copied from the DTO settings, late bingo and the round side widget, fixed once
 * constructed.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	internal class DaubAndFillRoundModel
	{
		public readonly bool IsLateBingoActive;
		public readonly bool IsSideWidgetActive;

		public DaubAndFillRoundModel(bool isLateBingoActive, bool isSideWidgetActive)
		{
			IsLateBingoActive = isLateBingoActive;
			IsSideWidgetActive = isSideWidgetActive;
		}
	}
}
