/*
 * Reads the chef on/off flag and the special chest data out of a city module DTO, and reports this
 * module as an active or inactive plug-in. Collect is the only writer of IsActive and
 * SpecialChestModel, so each keeps its earlier value when its DTO section is null.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Chef.External.RoomModule.Common;
using BB.Features.Chef.External.RoomModule.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Chef.Common
{
	internal class ChefInfoProvider : IModuleCollector, IChefInfoProvider, IModuleInfoProvider
	{
		private readonly IChefDataConverter _chefDataConverter;
		
		public ChefInfoProvider(IChefDataConverter chefDataConverter)
		{
			_chefDataConverter = chefDataConverter;
		}

		public bool IsActive { get; private set; }

		public string Id => "special_chest";

		public ModuleType Type => ModuleType.PlugIn;

		public ChefSpecialChestModel SpecialChestModel { get; private set; }

		public CollectResult Collect(CityModuleDto modulesDto)
		{
			if (modulesDto.game_options != null)
			{
				IsActive = modulesDto.game_options.chef.isActive;
			}
			
			if (modulesDto.special_chest != null)
			{
				SpecialChestModel = _chefDataConverter.ToSpecialChestModel(modulesDto.special_chest);
			}
			
			// The result carries IsActive as it now stands, which may come from an earlier Collect
			// call.
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
