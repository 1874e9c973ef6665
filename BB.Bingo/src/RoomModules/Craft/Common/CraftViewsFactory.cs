/*
 * Loads the craft feature's badge views from the paths CraftPathResolver supplies, with each load
 * going through the resource command using default download settings. The holder and its
 * indicators, or the container and its badge, are passed to TransactionsFacade as one set and
 * returned only as a whole. After a successful load the parts are wired together: indicators go
 * into holder slots, and the badge goes into its container. The selected mode's bundle count sets
 * how many indicators are made.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Craft.Common
{
    /// <summary>
    /// Loads the craft views by CraftPathResolver's paths (as HiddenObjectsViewsFactory does
    /// for its feature); a set of views is created whole or disposed.
    /// </summary>
    internal class CraftViewsFactory : ICraftViewsFactory
    {
        private readonly ICraftPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public CraftViewsFactory(ICraftPathResolver pathResolver,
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
            // Taken from the selected mode when the call is made; with zero bundles the holder
            // gets no indicators.
            var bundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;
            // The token goes first in this overload; the result is the holder paired with the
            // array of indicators.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(
                    _pathResolver.GetBuyCardsIndicatorHolderPath(), DownloadSettings.Default, token),
                CreateViews<IBuyCardAnimatedIndicatorView>(_pathResolver.GetBuyCardsIndicatorPath(), bundlesAmount, token));

            // A cancelled set is never handed out, even in part; the caller gets an empty result.
            if (result.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var (holder, indicators) = result.Result;
            // Each indicator starts hidden and goes into the slot matching its bundle index, so 2
            // bundles fill slots 0 and 1.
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
        public async Task<IOperationResult<ICraftStartMiniGameContainerView>> CreateStartMiniGameBadgeViewAsync(CancellationToken token)
        {
            // Both loads belong to one set, with the token passed last; on success the set comes
            // back as a container and badge pair.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<ICraftStartMiniGameContainerView>(
                    _pathResolver.GetStartMiniGameBadgeContainerViewPath(), DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<ICraftStartMiniGameBadgeView>(
                    _pathResolver.GetStartMiniGameBadgeViewPath(), DownloadSettings.Default, token),
                token);

            if (result.IsCancelled)
            {
                return new OperationResult<ICraftStartMiniGameContainerView>();
            }

            var (container, badge) = result.Result;
            container.SetBadgeView(badge);
            return new OperationResult<ICraftStartMiniGameContainerView>(container);
        }

        /// <summary>
        /// Creates count loaders for one path and wraps them in the function form the facade takes;
        /// a count of 0 gives no loaders.
        /// </summary>
        private Func<Task<OperationResult<TView>>>[] CreateViews<TView>(string path, int count, CancellationToken token)
            where TView : BB.Assets.IContentView =>
            Enumerable.Range(0, count).Select(_ =>
                _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token)).WrapTasksWithFunc();
    }
}
