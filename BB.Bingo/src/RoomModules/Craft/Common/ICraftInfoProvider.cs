/*
 * Joins the module and skin info contracts with read-only craft info and round models; no config
 * is exposed.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Craft.Common.Models;

namespace BB.Bingo.RoomModules.Craft.Common
{
	internal interface ICraftInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		CraftInfoModel InfoModel { get; }
		CraftRoundModel RoundModel { get; }
	}
}
