/*
 * Creates dice meta views through the resource command, using paths from IDiceMetaPathResolver.
 * The number of buy-card indicator badges equals the number of bundles in the active BFF mode,
 * captured once at construction. The buy-card indicator is built in two steps. The holder view is
 * loaded first, then one animated indicator is loaded per bundle as a group. The holder is
 * returned with each indicator placed in its slot. Cancellation at either step produces an empty
 * result, and the holder is disposed if the second step is cancelled.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.DiceMeta.BffWidget.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    internal class DiceMetaViewsFactory : IDiceMetaViewsFactory
    {
        /// <summary>
        /// Stays 0 when the BFF module is inactive at construction; then no indicators are loaded
        /// and the holder is returned without badges.
        /// </summary>
        private readonly int _bffBundlesAmount;

        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDiceMetaPathResolver _pathResolver;

        public DiceMetaViewsFactory(ICreateResourceCommand createResourceCommand,
            IDiceMetaPathResolver pathResolver, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;

            if (bffModuleInfoProvider.IsActive)
            {
                _bffBundlesAmount = bffModuleInfoProvider.SelectedMode.Bundles.Length;
            }
        }

        /// <summary>
        /// The resource command's task is returned as is, without awaiting, so completion and
        /// cancellation are reported by the caller's result.
        /// </summary>
        public Task<OperationResult<IDiceMetaPreRoundWidgetView>> CreateBffWidgetViewAsync(CancellationToken token)
        {
            var loadOperation = _createResourceCommand.ExecuteAsync<IDiceMetaPreRoundWidgetView>(
                _pathResolver.ResolvePreRoundBffWidgetPath(),
                DownloadSettings.Default, token);

            return loadOperation;
        }

        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>>
            CreateBuyCardTicketsIndicatorViewAsync(CancellationToken token)
        {
            var holderViewPath = _pathResolver.ResolveBuyCardsTicketsIndicatorHolderPath();
            var loadHolderOperation =
                await _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(holderViewPath,
                    DownloadSettings.Default, token);

            // The holder must exist before any indicator can be placed in it, so a cancelled
            // holder load stops here with an empty result.
            if (loadHolderOperation.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var loadedHolder = loadHolderOperation.Result;

            var indicatorViewPath = _pathResolver.ResolveBuyCardsTicketsIndicatorPath();
            var loadAnimatedIndicatorsTasks =
                new List<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>(_bffBundlesAmount);

            // All indicator loads are started before any is awaited, so they run together. With 3
            // bundles this starts three loads of the same indicator path.
            for (int i = 0; i < _bffBundlesAmount; i++)
            {
                loadAnimatedIndicatorsTasks.Add(_createResourceCommand
                    .ExecuteAsync<IBuyCardAnimatedIndicatorView>(indicatorViewPath,
                        DownloadSettings.Default, token));
            }

            var loadingTasks = loadAnimatedIndicatorsTasks.WrapTasksWithFunc();
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token, loadingTasks);

            // The caller gets an empty result here and never sees the already loaded holder, so it
            // is disposed at this point.
            if (result.IsCancelled)
            {
                loadedHolder.Dispose();
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            // Each indicator is hidden before being placed, and its position in the results list
            // is its slot. With 3 bundles, the slots are 0, 1 and 2.
            for (int i = 0; i < _bffBundlesAmount; i++)
            {
                var indicatorView = result.Result[i];
                indicatorView.Hide();
                loadedHolder.SetBadgeView(indicatorView, i);
            }

            // The original holder operation is returned; its Result is the same holder object that
            // now has the badges set.
            return loadHolderOperation;
        }
    }
}
