/*
 * Creates the hidden objects views from remote resources located by the path resolver. Composite
 * views are assembled through TransactionsFacade.CreateAllOrDisposeAsync, which produces the
 * container and its parts together. On cancellation an empty result is returned; otherwise the
 * parts are attached to their container and the container is returned. The pre-round widget is a
 * single resource with no assembly step.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget.Views;
using BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    internal class HiddenObjectsViewsFactory : IHiddenObjectsViewsFactory
    {
        private readonly IHiddenObjectsPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public HiddenObjectsViewsFactory(IHiddenObjectsPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            this._pathResolver = pathResolver;
            this._createResourceCommand = createResourceCommand;
            this._bffModuleInfoProvider = bffModuleInfoProvider;
        }

        #region Implementation of IHiddenObjectsViewsFactory

        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(
            CancellationToken token)
        {
            // One indicator is created per bundle of the currently selected mode, so a mode with
            // three bundles yields three indicators.
            var bundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;

            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(
                    _pathResolver.GetBuyCardsIndicatorHolderPath(), DownloadSettings.Default, token),
                CreateIndicatorViews(bundlesAmount, token));

            // A cancelled creation returns an OperationResult built with no view, and nothing is
            // attached.
            if (result.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var (holder, indicators) = result.Result;

            // Each indicator starts hidden and is placed at the slot matching its bundle index;
            // with three bundles they fill slots 0, 1 and 2.
            for (var i = 0; i < indicators.Length; i++)
            {
                var indicator = indicators[i];
                indicator.Hide();
                holder.SetBadgeView(indicator, i);
            }

            return new OperationResult<IBuyCardIndicatorBadgeHolderView>(holder);
        }

        public async Task<IOperationResult<IHiddenObjectsStartMiniGameContainerView>> CreateStartMiniGameBadgeViewAsync(
            CancellationToken token)
        {
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IHiddenObjectsStartMiniGameContainerView>(
                    _pathResolver.GetStartMiniGameBadgeContainerViewPath(), DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<IHiddenObjectsStartMiniGameBadgeView>(
                    _pathResolver.GetStartMiniGameBadgeViewPath(), DownloadSettings.Default, token),
                token);

            if (result.IsCancelled)
            {
                return new OperationResult<IHiddenObjectsStartMiniGameContainerView>();
            }

            // The inner badge is attached to the container only after both resources exist, and
            // only the container is returned.
            var (container, innerBadge) = result.Result;
            container.SetBadgeView(innerBadge);

            return new OperationResult<IHiddenObjectsStartMiniGameContainerView>(container);
        }

        public Task<IOperationResult<IHiddenObjectsPreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(
            CancellationToken token) =>
            _createResourceCommand.ExecuteAsync<IHiddenObjectsPreRoundTopWidgetView>(
                _pathResolver.GetPreRoundTopWidgetPath(), DownloadSettings.Default, token).AsInterfaceAsync();

        #endregion

        /// <summary>
        /// Builds one creation delegate per bundle, each loading the same indicator path with the
        /// same token.
        /// </summary>
        private Func<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>[] CreateIndicatorViews(int bffBundlesAmount,
            CancellationToken token) =>
            Enumerable.Range(0, bffBundlesAmount).Select(_ =>
                _createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(
                    _pathResolver.GetBuyCardsIndicatorPath(), DownloadSettings.Default, token)).WrapTasksWithFunc();
    }
}
