/*
 * Reports whether the round announces plug-in is enabled, reading the flag from the city module
 * data.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.RoundAnnounces.Common
{
	internal class RoundAnnouncesInfoProvider : IModuleInfoProvider, IModuleCollector
	{
		public bool IsActive { get; private set; }
		public string Id => "round_announces";
		public ModuleType Type => BB.Bingo.Room.Modules.Common.ModuleType.PlugIn;

		public CollectResult Collect(CityModuleDto data)
		{
			// When game_options is null, IsActive keeps its earlier value, which is false before
			// any collect has set it.
			if (data.game_options != null)
			{
				IsActive = data.game_options.roundAnnounces.isActive;
			}

			return new CollectResult(Id, Type, IsActive);
		}
	}
}
