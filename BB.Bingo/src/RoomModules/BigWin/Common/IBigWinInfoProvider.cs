using System.Collections.Generic;
using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.BigWin.Common
{
	/// <summary>
	/// Big win module info provider interface.
	/// </summary>
	internal interface IBigWinInfoProvider : IModuleInfoProvider, ISkinInfoProvider
	{
		/// <summary>
		/// Info model.
		/// </summary>
		BigWinInfoModel InfoModel { get; }

		/// <summary>
		/// Config.
		/// </summary>
		BigWinConfig Config { get; set; }

		/// <summary>
		/// Gets enabled badges info models.
		/// </summary>
		/// <param name="modeId"></param>
		/// <returns></returns>
		IReadOnlyList<BigWinBundleModel> GetEnabledBadgesInfos(int modeId);

		/// <summary>
		/// Gets badge info by index.
		/// </summary>
		/// <param name="modeId"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		BigWinBundleModel GetBadgeInfo(int modeId, int index);
	}
}
