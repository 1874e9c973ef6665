/*
 * Creates the daub-and-fill views. The card bar, sized by barSize, and the round side bar, given a
 * size and a current mode, are created asynchronously and wrapped in OperationResult. So are the
 * fly item, typed only as a mod fly animation view, and the bingo animation. The four action views
 * are returned directly.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal interface IDaubAndFillViewsFactory
	{
		Task<OperationResult<IDaubAndFillCardBarView>> CreateCardBarViewAsync(
			int barSize,
			CancellationToken token);

		Task<OperationResult<IDaubAndFillRoundSideBarView>> CreateRoundSideBarViewAsync(
			int barSize,
			int currentMode,
			CancellationToken token);

		Task<OperationResult<IModFlyAnimView>> CreateRoundFlyItemViewAsync(CancellationToken token);
		/// <summary>
		/// All four action factories return the same IDaubAndFillRoundActionView type, so a caller
		/// can use a fast variant in place of a normal one without any type change.
		/// </summary>
		IDaubAndFillRoundActionView CreateProgressActionView();
		IDaubAndFillRoundActionView CreateDaubActionView();
		IDaubAndFillRoundActionView CreateFastProgressActionView();
		IDaubAndFillRoundActionView CreateFastDaubActionView();
		Task<OperationResult<IDaubAndFillBingoAnimationView>> CreateBingoAnimationViewAsync(CancellationToken token);
	}
}
