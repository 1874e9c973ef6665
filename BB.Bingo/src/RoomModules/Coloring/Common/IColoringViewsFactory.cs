/*
 * Creates the coloring views asynchronously, each call taking a cancellation token and returning
 * its result wrapped in IOperationResult. The views are the buy-card indicator holder, the start
 * mini-game container view and an array of item views. The item call also takes an int count
 * alongside the token.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Views;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views;

namespace BB.Bingo.RoomModules.Coloring.Common
{
	internal interface IColoringViewsFactory
	{
		Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token);
		Task<IOperationResult<IColoringStartMiniGameContainerView>> CreateStartMiniGameBadgeViewAsync(CancellationToken token);
		Task<IOperationResult<IColoringItemView[]>> CreateItemViewsAsync(int itemCount, CancellationToken token);
	}
}
