/*
 * Marks the double XP module active whenever the city module data has non-null powerups, the same
 * test the double payout provider applies, and stores the result in IsActive.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DoubleXp.Common
{
	internal class DoubleXpInfoProvider : IModuleInfoProvider, IModuleCollector
	{
		public bool IsActive
		{
			get;
			private set;
		}

		public string Id => "double_xp";
		public ModuleType Type => ModuleType.PlugIn;

		public CollectResult Collect(CityModuleDto data)
		{
			IsActive = data.powerups != null;
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
