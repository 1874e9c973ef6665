/*
 * Builds the coloring feature's views from the paths the path resolver gives, using the resource
 * command to load each one. Every public method passes the holder or container load, together with
 * any repeated child loads, to TransactionsFacade as one set. If the set comes back cancelled, the
 * caller gets an empty result; otherwise the parts are wired together before being returned. The
 * number of buy-card indicators comes from the bundles of the mode the BFF provider has selected.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Views;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Coloring.Common
{
    /// <summary>
    /// Loads the coloring views by ColoringPathResolver's paths (as HiddenObjectsViewsFactory does
    /// for its feature); a set of views is created whole or disposed.
    /// </summary>
    internal class ColoringViewsFactory : IColoringViewsFactory
    {
        private readonly IColoringPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public ColoringViewsFactory(IColoringPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        /// <summary>
        /// One indicator per bundle of the selected mode, each hidden and placed at its bundle's
        /// index in the holder.
        /// </summary>
        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token)
        {
            // Read once, before loading starts, so the count matches the selected mode at call
            // time; a mode with no bundles gives a holder with no indicators.
            var bundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;
            // This overload takes the token first, then the holder factory and the indicator
            // factories, and gives back the holder and an indicator array as a pair.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(
                    _pathResolver.ResolveBuyCardsIndicatorHolderPath(), DownloadSettings.Default, token),
                CreateViews<IBuyCardAnimatedIndicatorView>(_pathResolver.ResolveBuyCardsIndicatorPath(), bundlesAmount, token));

            // Nothing from a cancelled set is handed out, so the caller never receives part of a
            // holder.
            if (result.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var (holder, indicators) = result.Result;
            // Indicator i goes into holder slot i; with 3 bundles, slots 0, 1 and 2 are filled,
            // each indicator starting hidden.
            for (var i = 0; i < indicators.Length; i++)
            {
                indicators[i].Hide();
                holder.SetBadgeView(indicators[i], i);
            }

            return new OperationResult<IBuyCardIndicatorBadgeHolderView>(holder);
        }

        /// <summary>
        /// The container is returned with its badge inside, so the caller owns the container only.
        /// </summary>
        public async Task<IOperationResult<IColoringStartMiniGameContainerView>> CreateStartMiniGameBadgeViewAsync(CancellationToken token)
        {
            // Two single loads, with the token passed last, come back as a container and badge
            // pair.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IColoringStartMiniGameContainerView>(
                    _pathResolver.ResolveStartMiniGameBadgeContainerViewPath(), DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<IColoringStartMiniGameBadgeView>(
                    _pathResolver.ResolveStartMiniGameBadgeViewPath(), DownloadSettings.Default, token),
                token);

            if (result.IsCancelled)
            {
                return new OperationResult<IColoringStartMiniGameContainerView>();
            }

            var (container, badge) = result.Result;
            container.SetBadgeView(badge);
            return new OperationResult<IColoringStartMiniGameContainerView>(container);
        }

        /// <summary>
        /// Loads itemCount copies of the item view from one path, returning the facade's result as
        /// it is, cancelled or not.
        /// </summary>
        public async Task<IOperationResult<IColoringItemView[]>> CreateItemViewsAsync(int itemCount, CancellationToken token)
        {
            return await TransactionsFacade.CreateAllOrDisposeAsync(token,
                CreateViews<IColoringItemView>(_pathResolver.ResolveItemViewPath(), itemCount, token));
        }

        /// <summary>
        /// Makes count loaders for the same path and turns them into the factory-function array the
        /// facade takes; a count of 0 gives an empty array.
        /// </summary>
        private Func<Task<OperationResult<TView>>>[] CreateViews<TView>(string path, int count, CancellationToken token)
            where TView : BB.Assets.IContentView =>
            Enumerable.Range(0, count).Select(_ =>
                _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token)).WrapTasksWithFunc();
    }
}
