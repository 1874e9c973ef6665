/*
 * Empty model whose presence alone marks the module as active.
 */
namespace BB.Bingo.RoomModules.WinningPattern.Common.Models
{
	internal class WinningPatternInfoModel
	{
	}
}
