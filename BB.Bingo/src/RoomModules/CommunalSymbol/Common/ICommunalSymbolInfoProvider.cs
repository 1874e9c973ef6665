/*
 * Combines the module and skin info contracts with a read-only communal symbol info model and a
 * settable config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
	internal interface ICommunalSymbolInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		CommunalSymbolInfoModel InfoModel { get; }
		CommunalSymbolConfig Config { get; set; }
	}
}
