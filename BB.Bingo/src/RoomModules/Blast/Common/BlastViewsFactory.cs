/*
 * Builds Blast views from remote resources at paths from the Blast path resolver. Each public
 * method creates its views as a group through TransactionsFacade.CreateAllOrDisposeAsync. The code
 * treats that group result as either cancelled or holding every view. It then wires children into
 * their container: animated indicators into the buy-card badge holder, and the start button into
 * the mini-game container. Summary item views are returned as an array. The indicator count
 * follows the bundle count of the mode selected in the bff info provider.
 */
namespace BB.Bingo.RoomModules.Blast.Common
{
    using Features.Resources;
    using RoomBasis.Bff.Common;
    using RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
    using StartMiniGameBadge.Views;
    using RoundSummary.Views;
    using BB;
    using Core;
    using Features.Resources.Remote.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using UnitOfWork;

    internal class BlastViewsFactory : IBlastViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBlastPathResolver _pathResolver;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public BlastViewsFactory(ICreateResourceCommand createResourceCommand,
            IBlastPathResolver pathResolver, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token)
        {
            // Read once, so the number of indicators requested and the wiring loop agree; for
            // example, 3 bundles give 3 indicator views placed at slots 0, 1 and 2.
            var bffBundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;
            // The holder and all indicators are created as one group, so either the whole set is
            // used or the result is cancelled.
            var viewsResult = await TransactionsFacade.CreateAllOrDisposeAsync<IBuyCardIndicatorBadgeHolderView, IBuyCardAnimatedIndicatorView>(token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(_pathResolver.GetBuyCardsIndicatorHolderPath(), DownloadSettings.Default, token),
                CreateIndicatorViews(token, bffBundlesAmount)
            );

            if (viewsResult.IsCancelled)
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();

            var holder = viewsResult.Result.Item1;
            var indicators = viewsResult.Result.Item2;

            for (var i = 0; i < bffBundlesAmount; i++)
            {
                IBuyCardAnimatedIndicatorView indicatorView = indicators[i];
                // Each indicator is hidden before it is placed in its slot, so the holder starts
                // with no visible badges.
                indicatorView.Hide();
                holder.SetBadgeView(indicatorView, i);
            }

            return new OperationResult<IBuyCardIndicatorBadgeHolderView>(holder);
        }   
        
        public async Task<OperationResult<IBlastStartMiniGameContainerView>> CreateStartMiniGameBadgeAsync(CancellationToken cancellationToken)
        {
            var viewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IBlastStartMiniGameContainerView>(_pathResolver.GetStartMiniGameBadgeContainerViewPath(), DownloadSettings.Default, cancellationToken),
                () => _createResourceCommand.ExecuteAsync<IBlastStartMiniGameButtonView>(_pathResolver.GetStartMiniGameBadgeViewPath(), DownloadSettings.Default, cancellationToken),
                cancellationToken
            );

            if (viewsResult.IsCancelled)
                return new OperationResult<IBlastStartMiniGameContainerView>();

            var holder = viewsResult.Result.Item1;
            var button = viewsResult.Result.Item2;
            
            // The button goes into the container, and only the container is returned to the
            // caller.
            holder.SetBadgeView(button);
            
            return new OperationResult<IBlastStartMiniGameContainerView>(holder);
        }

        /// <summary>
        /// All count views are created from the same item path, and the array comes back as one
        /// group result.
        /// </summary>
        public Task<OperationResult<IBlastSummaryItemView[]>> CreateRoundSummaryItemViewsAsync(int count, CancellationToken cancellationToken)
        {
            // Select is deferred, so no request starts until viewTasks is enumerated.
            IEnumerable<Task<OperationResult<IBlastSummaryItemView>>> viewTasks = Enumerable.Range(0, count)
                .Select(x => _createResourceCommand
                    .ExecuteAsync<IBlastSummaryItemView>(
                        _pathResolver.GetItemViewPath(),
                        DownloadSettings.Default,
                        cancellationToken));
            return TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, viewTasks.WrapTasksWithFunc());
        }

        /// <summary>
        /// ExecuteAsync is called for each slot inside this loop, so the requests are issued here
        /// and the facade gets functions wrapping tasks that already exist.
        /// </summary>
        private Func<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>[] CreateIndicatorViews(CancellationToken token, int bundlesAmount)
        {
            var views = new List<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>(bundlesAmount);
            for (var i = 0; i < bundlesAmount; i++)
            {
                views.Add(_createResourceCommand
                    .ExecuteAsync<IBuyCardAnimatedIndicatorView>(_pathResolver.GetBuyCardsIndicatorPath(),
                        DownloadSettings.Default, token));
            }
            return views.WrapTasksWithFunc();
        }
    }
}
