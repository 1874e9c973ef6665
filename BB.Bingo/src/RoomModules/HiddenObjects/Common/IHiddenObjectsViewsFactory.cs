/*
 * Creates Hidden Objects views asynchronously, each call cancellable by a token and returning an
 * IOperationResult. It builds the buy-card indicator badge holder, the start mini-game container
 * and the pre-round top widget.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget.Views;
using BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge.Views;
using Core;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    internal interface IHiddenObjectsViewsFactory
    {
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token);

        /// <summary>
        /// Despite its name, this method returns the start mini-game container view, not a bare
        /// badge view.
        /// </summary>
        Task<IOperationResult<IHiddenObjectsStartMiniGameContainerView>>
            CreateStartMiniGameBadgeViewAsync(CancellationToken token);

        Task<IOperationResult<IHiddenObjectsPreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(CancellationToken token);
    }
}
