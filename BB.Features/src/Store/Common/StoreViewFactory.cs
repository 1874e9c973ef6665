/*
 * Creates the store's views by resolving each asset path through the path resolver and loading it
 * with the resource command. Most methods return the load result directly, with default download
 * settings. The info popup loads its shell first and then builds featured-system content into it.
 * The boosts tooltip loads its shell at the same time as one item view per tooltip model. Every
 * composite method disposes whatever it has already created when the token or a sub-step is
 * cancelled, and then returns a parameterless OperationResult.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Badges.Common;
using BB.Features.Boosts.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.InfoPopup;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.Boosts.Views;
using BB.Features.Store.Tabs.PowerUps.Views;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.Store.Common
{
    internal class StoreViewFactory : IStoreViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IStorePathResolver _storePathResolver;
        private readonly ICreateFeaturedSystemViewCommand _featuredSystemViewCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly Func<ErrorContextBase, IRenderingModelBindingErrorHandler> _bindingErrorHandlerFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IBadgeViewFactory _badgeViewFactory;

        public StoreViewFactory(
            ICreateResourceCommand createResourceCommand,
            IStorePathResolver storePathResolver,
            ICreateFeaturedSystemViewCommand featuredSystemViewCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            Func<ErrorContextBase, IRenderingModelBindingErrorHandler> bindingErrorHandlerFactory,
            IErrorHandler errorHandler,
            IBadgeViewFactory badgeViewFactory)
        {
            _createResourceCommand = createResourceCommand;
            _storePathResolver = storePathResolver;
            _featuredSystemViewCommand = featuredSystemViewCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _bindingErrorHandlerFactory = bindingErrorHandlerFactory;
            _errorHandler = errorHandler;
            _badgeViewFactory = badgeViewFactory;
        }

        /// <summary>
        /// The only creator that takes download settings from its caller; the others pass
        /// DownloadSettings.Default.
        /// </summary>
        public Task<OperationResult<IStorePopupView>> CreateStorePopupAsync(DownloadSettings downloadSettings,
            CancellationToken token)
        {
            var storePopupPath = _storePathResolver.GetMainPopupPath();

            return _createResourceCommand.ExecuteAsync<IStorePopupView>(storePopupPath, downloadSettings, token);
        }

        public Task<OperationResult<IBoostsBalanceTileView>> CreateBoostsBalanceTileAsync(CancellationToken token)
        {
            var path = _storePathResolver.GetBoostsBalanceTilePath();
            return _createResourceCommand.ExecuteAsync<IBoostsBalanceTileView>(path,
                DownloadSettings.Default, token);
        }

        public async Task<OperationResult<IPowerUpsBalanceTileView>> CreatePowerUpsBalanceTileAsync(
            CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IPowerUpsBalanceTileView>(
                _storePathResolver.GetPowerUpsBalanceTilePath(), DownloadSettings.Default, token);

            // The load result is rewrapped instead of returned as is. On cancellation any created
            // view goes through DisposeIfCompleted, and a fresh parameterless result is returned.
            if (result.IsCancelled)
            {
                result.DisposeIfCompleted();

                return new OperationResult<IPowerUpsBalanceTileView>();
            }

            return new OperationResult<IPowerUpsBalanceTileView>(result.Result);
        }

        public Task<OperationResult<IPowerUpsBalanceTitleView>> CreatePowerUpsBalanceTitleAsync(
            CancellationToken token)
        {
            var path = _storePathResolver.GetPowerUpsBalanceTitlePath();
            return _createResourceCommand.ExecuteAsync<IPowerUpsBalanceTitleView>(path,
                DownloadSettings.Default, token);
        }

        public Task<OperationResult<IPowerUpsBalanceItemView>> CreatePowerUpsBalanceItemAsync(
            CancellationToken token)
        {
            var path = _storePathResolver.GetPowerUpsBalanceItemPath();
            return _createResourceCommand.ExecuteAsync<IPowerUpsBalanceItemView>(path,
                DownloadSettings.Default, token);
        }

        public Task<OperationResult<IPowerUpsBalanceTooltipView>> CreatePowerUpsBalanceTooltipAsync(
            CancellationToken token)
        {
            var path = _storePathResolver.GetPowerUpsBalanceTooltipPath();
            return _createResourceCommand.ExecuteAsync<IPowerUpsBalanceTooltipView>(path,
                DownloadSettings.Default, token);
        }

        public Task<OperationResult<UiControl>> CreateParticleItemAsync(CancellationToken token)
        {
            var particleItemPath = _storePathResolver.GetParticleItemPath();
            return _createResourceCommand.ExecuteAsync<UiControl>(particleItemPath, DownloadSettings.Default, token);
        }

        /// <summary>
        /// Two sequential stages: the popup shell, then its featured content. If the second stage
        /// fails, the shell from the first is disposed, so no half-built popup escapes.
        /// </summary>
        public async Task<OperationResult<IStoreInfoPopupView>> CreateInfoPopupAsync(ControllerBase controller,
            StoreLootInfoModel storeLootInfoModel, CancellationToken token)
        {
            var popupPath = _storePathResolver.GetInfoPopupPath();
            var cratePopupResult =
                await _createResourceCommand.ExecuteAsync<IStoreInfoPopupView>(popupPath,
                    DownloadSettings.Default, token);

            // The token is checked as well as the result, because a load can finish after
            // cancellation was requested. In that case the completed popup is disposed here.
            if (token.IsCancellationRequested || cratePopupResult.IsCancelled)
            {
                if (cratePopupResult.IsCompleted)
                {
                    cratePopupResult.Result.Dispose();
                }

                return new OperationResult<IStoreInfoPopupView>();
            }

            var popup = cratePopupResult.Result;

            // The featured content is keyed by the loot model's InfoPopupFeature id. The same id
            // feeds the standalone context and the error context, so binding errors are reported
            // under this feature with the TileStore domain.
            var featurePopupModel = storeLootInfoModel.InfoPopupFeature;
            var standaloneFeatureModel = new StandaloneContextModel
            {
                Id = featurePopupModel.Id
            };
            var context = new StandaloneFeatureContext(controller, standaloneFeatureModel, _featuredTriggeringSystem);
            var errorContext = new FeatureStructureErrorContext(featurePopupModel.Id,
                featurePopupModel.AssetDescription, DomainCode.TileStore);
            var bindingErrorHandler = _bindingErrorHandlerFactory.Invoke(errorContext);

            var createContentResult =
                await _featuredSystemViewCommand.ExecuteAsync(featurePopupModel, context, bindingErrorHandler, token);

            // The popup is disposed whenever this branch runs, whether or not the content was
            // produced.
            if (token.IsCancellationRequested || createContentResult.IsCancelled)
            {
                popup.Dispose();
                // Error 100706 is reported only when the content was produced but the token was
                // cancelled. A plain cancelled content result returns without a report.
                if (createContentResult.IsCompleted)
                {
                    createContentResult.Result.Dispose();
                    _errorHandler.Handle(new ReportableError(100706,
                        "Info popup cannot be created", null));
                }

                return new OperationResult<IStoreInfoPopupView>();
            }

            // The content is attached before the loot tooltip model; both are set only after every
            // cancellation check has passed.
            popup.SetContent(createContentResult.Result);
            popup.SetLootTooltipModel(storeLootInfoModel.LootInfoTooltipModel);

            return new OperationResult<IStoreInfoPopupView>(popup);
        }

        /// <summary>
        /// Both tasks start before either is awaited, so the tooltip shell and its item views load
        /// in parallel. WhenAll then waits for both before the results are read.
        /// </summary>
        public async Task<OperationResult<IBoostsBalanceTooltipView>> CreateBoostsTooltipAsync(
            StoreBoostModel model, CancellationToken token)
        {
            var path = _storePathResolver.GetBoostsBalanceTooltipPath();
            var createTooltipViewTask = _createResourceCommand.ExecuteAsync<IBoostsBalanceTooltipView>(
                path,
                DownloadSettings.Default,
                token
            );

            var createTooltipItemsViewTask = CreateAndInitBoostTooltipItemsAsync(model, token);


            await Task.WhenAll(createTooltipViewTask, createTooltipItemsViewTask);

            // The items task is not checked for cancellation; its array already holds only
            // completed views and may be empty.
            if (createTooltipViewTask.Result.IsCancelled || token.IsCancellationRequested)
            {
                createTooltipViewTask.Result.DisposeIfCompleted();
                // Item views are disposed along with the shell, because on this path they were
                // created but never attached to the tooltip view.
                createTooltipItemsViewTask.Result.ForEach(item => item.Dispose());

                return new OperationResult<IBoostsBalanceTooltipView>();
            }

            var view = createTooltipViewTask.Result.Result;
            view.SetTooltipItemsViews(createTooltipItemsViewTask.Result);
            
            return new OperationResult<IBoostsBalanceTooltipView>(view);
        }

        /// <summary>
        /// Returns only the views that were actually created, in model order, so the array can be
        /// shorter than the model list. For example, three models with one cancelled load give two
        /// views.
        /// </summary>
        private async Task<IBoostsBalanceTooltipItemView[]> CreateAndInitBoostTooltipItemsAsync(
            StoreBoostModel storeBoostModel, CancellationToken token)
        {
            var boostTooltipModels = storeBoostModel.BoostTooltipData.BoostTooltipItems;

            // With no tooltip models, a shared empty array is returned and no load is started.
            if (boostTooltipModels.Any() == false)
            {
                return Array<IBoostsBalanceTooltipItemView>.Empty;
            }

            // One load per model starts at once, and all are awaited together.
            var tasks = boostTooltipModels.SelectArray(m => CreateAndInitTooltipItemViewAsync(m, token));

            await Task.WhenAll(tasks);

            return tasks.Where(t => t.Result.IsCompleted).SelectArray(t => t.Result.Result);
        }

        /// <summary>
        /// The view file is the model's WidgetName inside the current skin folder.
        /// </summary>
        private async Task<OperationResult<IBoostsBalanceTooltipItemView>> CreateAndInitTooltipItemViewAsync(
            BoostTooltipItemModel model, CancellationToken token)
        {
            var createTooltipItemResult =
                await _createResourceCommand.ExecuteAsync<IBoostsBalanceTooltipItemView>(
                    _storePathResolver.GetBoostBalanceTooltipItemPath(model.WidgetName),
                    DownloadSettings.Default,
                    token
                );

            // Cancellation by the token is caught even when the load itself completed, and the
            // view is then passed to DisposeIfCompleted.
            if (createTooltipItemResult.IsCancelled || token.IsCancellationRequested)
            {
                createTooltipItemResult.DisposeIfCompleted();

                return new OperationResult<IBoostsBalanceTooltipItemView>();
            }

            var view = createTooltipItemResult.Result;

            // Only CardDiscount items get a description and a badge icon here; views for other
            // boost types are returned as loaded, without either being set.
            if (model.BoostTooltipItemType == BoostType.CardDiscount)
            {
                view.SetDescription(model.BoostTooltipItem.Description);
                view.SetIcon(_badgeViewFactory.CreateBoostBadge(BoostType.CardDiscount));
            }

            return new OperationResult<IBoostsBalanceTooltipItemView>(view);
        }
    }
}
