/*
 * Holds the bingo-patterns module state for a room. Collect runs the bingo_patterns section of a
 * module DTO through the injected converter to fill the info model and pattern list, then reports
 * whether the module is active. The module counts as active only when the converter returned an
 * info model. SkinName reads through InfoModel, so it is usable only after a Collect that produced
 * one.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
	internal class BingoPatternsInfoProvider : IBingoPatternsInfoProvider, IModuleInfoProvider, ISkinInfoProvider, IModuleCollector
	{
		private readonly IBingoPatternsDataConverter _bingoPatternsDataConverter;

		/// <summary>
		/// Null when the last Collect received no bingo_patterns section.
		/// </summary>
		public bool IsActive => InfoModel != null;

		public string SkinName => InfoModel.SkinName;

		public string Id => "bingo_patterns";

		public ModuleType Type => ModuleType.PlugIn;

		public BingoPatternsInfoModel InfoModel { get; private set; }

		public BingoPatternModel[] Patterns { get; private set; }

		public BingoPatternsConfig Config { get; set; }

		public BingoPatternsInfoProvider(IBingoPatternsDataConverter bingoPatternsDataConverter)
		{
			_bingoPatternsDataConverter = bingoPatternsDataConverter;
		}

		public CollectResult Collect(CityModuleDto dto)
		{
			InfoModel = _bingoPatternsDataConverter.ToInfoModel(dto.bingo_patterns);
			Patterns = _bingoPatternsDataConverter.ToBingoPatterns(dto.bingo_patterns);
			// IsActive is read after both properties are assigned, so the result reflects this
			// call's DTO.
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
