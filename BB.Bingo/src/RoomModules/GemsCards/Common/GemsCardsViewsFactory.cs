/*
 * Loads the gems cards views through the resource command, with asset paths from the path
 * resolver. The indicator badge method first loads one holder view. It then loads one animated
 * badge per bundle of the selected BFF mode as a batch, hides each badge and attaches it to the
 * holder by index. The bundle count is fixed at construction. The other two methods are direct
 * single-view loads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar;
using BB.Bingo.RoomModules.GemsCards.RoundProgressBar;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    internal class GemsCardsViewsFactory : IGemsCardsViewsFactory
    {
        private readonly int _bffBundlesAmount;

        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IGemsCardsPathResolver _pathResolver;

        public GemsCardsViewsFactory(ICreateResourceCommand createResourceCommand, IGemsCardsPathResolver pathResolver,
            IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            // When the BFF module is inactive, the count stays 0. The holder is then loaded with
            // no badges attached.
            if (bffModuleInfoProvider.IsActive)
            {
                _bffBundlesAmount = bffModuleInfoProvider.SelectedMode.Bundles.Length;
            }
        }

        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardGemsIndicatorBadgeViewAsync(CancellationToken token)
        {
            var holderViewPath = _pathResolver.ResolveBuyCardGemsIndicatorBadgeHolderPath();
            var loadHolderOperation = await _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(holderViewPath, DownloadSettings.Default, token);

            // If the holder load is cancelled, an empty result is returned and no badge loads
            // start.
            if (loadHolderOperation.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var holder = loadHolderOperation.Result;

            var badgeViewPath = _pathResolver.ResolveBuyCardGemsIndicatorBadgePath();
            // The list is sized to the bundle count, so a selected mode with 3 bundles queues
            // exactly 3 badge loads from the same path.
            var loadOperations = new List<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>(_bffBundlesAmount);

            for (var i = 0; i < _bffBundlesAmount; i++)
            {
                loadOperations.Add(_createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(badgeViewPath, DownloadSettings.Default, token));
            }

            // The badge loads are awaited together as one batch through the transactions facade.
            var loadOperation = await TransactionsFacade.CreateAllOrDisposeAsync(token, TransactionFacadeHelper.WrapTasksWithFunc(loadOperations));

            // The holder is already loaded at this point, so it is disposed here before the empty
            // result is returned.
            if (loadOperation.IsCancelled)
            {
                ((IDisposable)holder).Dispose();
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            for (var i = 0; i < _bffBundlesAmount; i++)
            {
                // Results follow the order in which the loads were queued. With 3 bundles, the
                // badges go into holder slots 0, 1 and 2.
                var view = loadOperation.Result[i];

                // Badges start hidden. Attaching one does not make it visible.
                view.Hide();
                holder.SetBadgeView(view, i);
            }

            // The holder's own operation result is returned, and its holder now has all badges
            // attached.
            return loadHolderOperation;
        }

        public Task<OperationResult<IGemsCardsBadgeView>> CreateProgressBarBadgeAsync(CancellationToken token)
        {
            // The operation comes back as is, so the caller handles cancellation and disposal.
            return _createResourceCommand.ExecuteAsync<IGemsCardsBadgeView>(_pathResolver.ResolveBadgeViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<TView>> CreateRoundBarViewAsync<TView>(CancellationToken token) where TView : IGemsCardsRoundBarView
        {
            return _createResourceCommand.ExecuteAsync<TView>(_pathResolver.ResolveRoundProgressBarViewPath(),
                DownloadSettings.Default, token);
        }
    }
}
