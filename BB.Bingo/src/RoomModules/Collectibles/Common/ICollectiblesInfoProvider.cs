/*
 * Combines the module and skin info contracts with a read-only collectibles info model and a
 * config that callers can replace through its setter.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Collectibles.Common.Models;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
	internal interface ICollectiblesInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		CollectiblesInfoModel InfoModel { get; }
		CollectiblesConfig Config { get; set; }
	}
}
