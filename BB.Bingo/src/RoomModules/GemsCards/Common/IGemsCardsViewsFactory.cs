/*
 * Creates Gems cards views asynchronously with a cancellation token: the progress bar badge, the
 * buy-card gems indicator badge holder and a round bar view. The badge and round bar come wrapped
 * in OperationResult; the indicator badge holder comes in IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.GemsCards.RoundProgressBar;
using Core;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    interface IGemsCardsViewsFactory
   {
        Task<OperationResult<IGemsCardsBadgeView>> CreateProgressBarBadgeAsync(CancellationToken cancellationToken);
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardGemsIndicatorBadgeViewAsync(CancellationToken token);
        /// <summary>
        /// Generic over the concrete round bar view type, constrained to IGemsCardsRoundBarView.
        /// </summary>
        Task<OperationResult<TView>> CreateRoundBarViewAsync<TView>(CancellationToken token) where TView : IGemsCardsRoundBarView;
    }
}
