/*
 * Joins the module and skin info contracts with read-only info and round models and a config that
 * callers can replace.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal interface IDaubAndFillInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		DaubAndFillInfoModel InfoModel { get; }
		DaubAndFillRoundModel RoundModel { get; }
		DaubAndFillConfig Config { get; set; }
	}
}
