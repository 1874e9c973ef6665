/*
 * Tells the module system whether winning patterns are enabled for a room. Collect reads the
 * winning_pattern entry of the modules DTO, converts it to an info model when present and reports
 * the module's id, plug-in type and active state.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.WinningPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WinningPattern.Common
{
	internal class WinningPatternInfoProvider : IWinningPatternInfoProvider, IModuleCollector
	{
		private readonly IWinningPatternDataConverter _winningPatternDataConverter;

		public WinningPatternInfoProvider(IWinningPatternDataConverter winningPatternDataConverter)
		{
			_winningPatternDataConverter = winningPatternDataConverter;
		}

		/// <summary>
		/// Active once any Collect has seen a non-null winning_pattern; a later Collect with null
		/// leaves the earlier model in place.
		/// </summary>
		public bool IsActive => InfoModel != null;
		public string SkinName => string.Empty;
		public string Id => "winning_pattern";
		public ModuleType Type => ModuleType.PlugIn;
		public WinningPatternInfoModel InfoModel { get; private set; }

		public CollectResult Collect(CityModuleDto modulesDto)
		{
			var winningPatternDto = modulesDto.winning_pattern;
			if (winningPatternDto != null)
			{
				InfoModel = _winningPatternDataConverter.ToInfoModel(winningPatternDto);
			}
			// The result is returned whether or not the entry was present, with IsActive carrying
			// the difference.
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
