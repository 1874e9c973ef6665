/*
 * Combines the module and skin info contracts with read-only info and summary models and a
 * settable config. The two models have the same types that the data converter produces.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
	internal interface ICollectionMechanicsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		CollectionMechanicsInfoModel InfoModel { get; }
		CollectionMechanicsSummaryModel SummaryModel { get; }
		CollectionMechanicsConfig Config { get; set; }
	}
}
