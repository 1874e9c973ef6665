/*
 * Creates the buy-card indicator holder view and the craft start mini-game container view. Each
 * call is asynchronous, takes a cancellation token and returns its result wrapped in
 * IOperationResult, and the indicator call returns the same type as in the coloring factory.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views;

namespace BB.Bingo.RoomModules.Craft.Common
{
	internal interface ICraftViewsFactory
	{
		Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token);
		Task<IOperationResult<ICraftStartMiniGameContainerView>> CreateStartMiniGameBadgeViewAsync(CancellationToken token);
	}
}
