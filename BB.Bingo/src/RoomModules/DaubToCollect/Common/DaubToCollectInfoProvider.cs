/*
 * Turns the daub_to_collect part of a city modules DTO into a DaubToCollectModel. Collect then
 * reports, through a CollectResult, whether the module is active, which is true once Model has
 * been set.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.DaubToCollect.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DaubToCollect.Common
{
	internal class DaubToCollectInfoProvider : IDaubToCollectInfoProvider, IModuleCollector
	{
		public DaubToCollectModel Model { get; private set; }
		public bool IsActive => Model != null;
		public string SkinName => Model.ModName;
		public string Id => "daub_to_collect";
		public ModuleType Type => ModuleType.PlugIn;


		public CollectResult Collect(CityModuleDto modulesDto)
		{
			var dtoDaub = modulesDto.daub_to_collect;
			// All three strings must be non-blank; otherwise Model keeps its earlier value, which
			// is null on a fresh instance.
			if (dtoDaub != null
			    && !string.IsNullOrWhiteSpace(dtoDaub.dauber)
			    && !string.IsNullOrWhiteSpace(dtoDaub.gfx)
			    && !string.IsNullOrWhiteSpace(dtoDaub.sfx))
			{
				Model = DaubToCollectModuleDataConverter.ToModel(dtoDaub);
			}

			return new CollectResult(Id, Type, IsActive);
		}
	}
}
