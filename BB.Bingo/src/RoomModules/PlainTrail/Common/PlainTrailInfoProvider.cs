/*
 * Holds the plain trail models for a room. Collect converts the module payload through the
 * converter and caches the four results, and IsActive reports whether an info model has been
 * loaded.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.PlainTrail.Common
{
	internal class PlainTrailInfoProvider : IPlainTrailInfoProvider, IModuleCollector
	{
		private readonly IPlainTrailDataConverter _plainTrailDataConverter;

		public PlainTrailInfoProvider(IPlainTrailDataConverter plainTrailDataConverter)
		{
			_plainTrailDataConverter = plainTrailDataConverter;
		}

		public bool IsActive => InfoModel != null;
		/// <summary>
		/// Read this only when IsActive is true, since it dereferences InfoModel.
		/// </summary>
		public string SkinName => InfoModel.SkinName;
		public string Id => "plain_trail";
		public ModuleType Type => ModuleType.PlugIn;

		public PlainTrailInfoModel InfoModel { get; private set; }

		public PlainTrailPreRoundModel PreRoundModel { get; private set; }

		public PlainTrailMiniGameModel MiniGameModel { get; private set; }

		public PlainTrailSummaryModel SummaryModel { get; private set; }
		
		public PlainTrailConfig Config { get; set; }

		/// <summary>
		/// True only when the last payload that was collected carried a mini-game.
		/// </summary>
		public bool IsMiniGameActive => MiniGameModel != null;

		public CollectResult Collect(CityModuleDto modulesDto)
		{
			var dto = modulesDto.plain_trail;
			// A missing payload leaves the models from an earlier collect untouched, so IsActive
			// keeps its previous value.
			if (dto != null)
			{
				InfoModel = _plainTrailDataConverter.ToInfoModel(dto);
				MiniGameModel = _plainTrailDataConverter.ToMiniGameModel(dto);
				PreRoundModel = _plainTrailDataConverter.ToPreRoundModel(dto);
				SummaryModel = _plainTrailDataConverter.ToSummaryModel(dto);
			}

			return new CollectResult(Id, Type, IsActive);
		}
	}
}
