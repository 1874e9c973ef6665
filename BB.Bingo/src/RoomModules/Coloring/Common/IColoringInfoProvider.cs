/*
 * Exposes the coloring info and round models and an activation flag that MarkModuleAsActivated
 * sets; no member here clears it. It also exposes a config that can be read through the getter but
 * can only be replaced through SetConfig.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Coloring.Common.Models;

namespace BB.Bingo.RoomModules.Coloring.Common
{
	internal interface IColoringInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		bool IsModuleActivated { get; }
		ColoringInfoModel InfoModel { get; }
		ColoringRoundModel RoundModel { get; }
		ColoringConfig Config { get; }

		void SetConfig(ColoringConfig config);
		void MarkModuleAsActivated();
	}
}
