/*
 * Marks the double payout module active whenever the city module data has a non-null powerups
 * value. IsActive keeps that result until the next Collect call.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DoublePayout.Common
{
	internal class DoublePayoutInfoProvider : IModuleInfoProvider, IModuleCollector
	{
		public bool IsActive
		{
			get;
			private set;
		}

		public string Id => "double_payout";
		public ModuleType Type => ModuleType.PlugIn;

		public CollectResult Collect(CityModuleDto data)
		{
			IsActive = data.powerups != null;
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
