using System.Collections.Generic;
using BB.Bingo.RoomModules.BigWin.Common.Models;

namespace BB.Bingo.RoomModules.BigWin.Common
{
	/// <summary>
	/// Big win module path resolver interface.
	/// </summary>
	internal interface IBigWinPathResolver
	{
		/// <summary>
		/// Resolves big win announcer path.
		/// </summary>
		/// <returns></returns>
		string ResolveBigWinAnnouncerPath();

		/// <summary>
		/// Big win summary screen path.
		/// </summary>
		/// <returns></returns>
		string ResolveBigWinSummaryPath();

		/// <summary>
		/// Big win jackpot summary screen path.
		/// </summary>
		/// <returns></returns>
		string ResolveBigWinJackpotSummaryPath();

		/// <summary>
		/// Big win summary jackpot fly reward.
		/// </summary>
		/// <returns></returns>
		string ResolveSummaryJackpotFlyRewardPath();

		/// <summary>
		/// Big win summary regular fly reward.
		/// </summary>
		/// <returns></returns>
		string ResolveSummaryRegularFlyRewardPath();

		/// <summary>
		/// Big win summary fly reward sparkles.
		/// </summary>
		/// <returns></returns>
		string ResolveSummaryFlyRewardSparklesPath();

		/// <summary>
		/// Big win jackpot wheel path.
		/// </summary>
		/// <returns></returns>
		string ResolveBigWinJackpotWheelPath();

		/// <summary>
		/// Jackpot wheel win popup path
		/// </summary>
		/// <returns></returns>
		string ResolveJackpotWheelWinPopupPath();

		/// <summary>
		/// Jackpot wheel grand win popup path
		/// </summary>
		/// <returns></returns>
		string ResolveJackpotWheelGrandWinPopupPath();

		/// <summary>
		/// Big win jackpot wheel preloader.
		/// </summary>
		/// <returns></returns>
		string ResolveJackpotWheelPreloaderViewPath();

		/// <summary>
		/// Big win jackpot wheel preloader fireworks.
		/// </summary>
		/// <returns></returns>
		string ResolveJackpotWheelPreloaderFireworksViewPath();

		/// <summary>
		/// Big win buy card badge.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		string ResolveBuyCardBadgePath(BigWinType type);

		/// <summary>
		/// Big win card overlay.
		/// </summary>
		/// <returns></returns>
		string ResolveCardOverlayPath();

		/// <summary>
		/// Resolves sound paths.
		/// </summary>
		/// <returns></returns>
		IReadOnlyList<string> ResolveSoundPaths();

		/// <summary>
		/// Resolves config path.
		/// </summary>
		/// <returns></returns>
		string ResolveConfigPath();
	}
}
