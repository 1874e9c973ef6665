/*
 * Creates the market's views, offer tiles, tooltips and popups. Each method asks
 * IMarketPathResolver for a path and loads the asset through the base class's CreateViewAsync.
 * Where a view needs data after loading, the call is wrapped in a ViewFactoryFlow, and a WithVoid
 * or WithTask step runs on the created view before the result is returned. The popup methods also
 * pass a view context and an error code to the base loader, while the market, offer and tooltip
 * methods pass only a path and a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Popups;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Resources;
using BB.Features.ResourceConfig;
using BB.Features.SaveUpGame.Common.Resources;
using BB.Utils;
using Core;

namespace BB.Features.Market.Common.Resources
{
    internal class MarketViewFactory : SaveUpViewFactoryBase, IMarketViewFactory
    {
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IMarketPathResolver _pathResolver;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public MarketViewFactory(
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IShowErrorPopupCommand showErrorPopupCommand,
            IResourceConfigLoader resourceConfigLoader,
            IMarketPathResolver pathResolver,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
            : base(createResourceCommand, errorHandler, showErrorPopupCommand)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<IOperationResult<IMarketView>> CreateMarketViewAsync(string featureName, string themeName,
            MarketModel market,
            CancellationToken token)
        {
            // The config is loaded before the view so that it is ready for SetupConfig.
            // MarketConfig.Default is given to the loader as the fallback value.
            var marketConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync<MarketConfig>(
                _pathResolver.GetMarketConfigPath(featureName, themeName),
                MarketConfig.Default,
                token);

            // If cancellation was requested while the config was loading, the view is never
            // created, and a default-constructed OperationResult is returned instead.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<IMarketView>();
            }

            // The flow creates the market view and then applies the loaded config to it. The
            // method name is passed as the flow's label.
            return await new ViewFactoryFlow<IMarketView>(() => CreateViewAsync<IMarketView>(
                    _pathResolver.GetMarketPath(featureName, themeName), token), token, nameof(CreateMarketViewAsync))
                .WithVoid(v => v.SetupConfig(marketConfig))
                .RunAsync();
        }

        public Task<IOperationResult<IMarketOfferView>> CreateMarketOfferViewAsync(string featureName,
            string themeName,
            MarketOfferModel marketOffer, CancellationToken token)
        {
            // The path depends on the offer's TileSize, so each tile size has its own prefab; for
            // example, TileSize 1 resolves to product_1.object. There is no setup step here, and
            // the tile comes back as loaded.
            return CreateViewAsync<IMarketOfferView>(
                _pathResolver.GetMarketOfferPath(featureName, themeName,
                    marketOffer.TileSize), token);
        }

        public Task<IOperationResult<IMarketPrePurchaseLockedTooltip>>
            CreateMarketPrePurchaseLockedTooltipViewAsync(string featureName, string themeName, CancellationToken token)
        {
            return CreateViewAsync<IMarketPrePurchaseLockedTooltip>(
                _pathResolver.GetMarketPrePurchaseOfferLockedTooltipViewPath(featureName, themeName),
                token);
        }

        public Task<IOperationResult<IMarketReplacingOfferLockedTooltip>>
            CreateMarketReplacingOfferLockedTooltipViewAsync(string featureName, string themeName, CancellationToken token)
        {
            return CreateViewAsync<IMarketReplacingOfferLockedTooltip>(
                _pathResolver.GetMarketReplacingOfferLockedTooltipViewPath(featureName, themeName),
                token);
        }

        public async Task<IOperationResult<IMarketPurchaseCompletePopupView>>
            CreateMarketPurchaseCompletePopupViewAsync(
                string featureName,
                string themeName,
                RewardModel[] rewardModels,
                IViewContext viewContext,
                CancellationToken token)
        {
            // This popup gets its own error code for a failed load. After the view exists, its
            // reward component is filled asynchronously with rewardModels through the shared
            // setup-rewards command.
            var createViewOperationResult = await new ViewFactoryFlow<IMarketPurchaseCompletePopupView>(() =>
                CreateViewAsync<IMarketPurchaseCompletePopupView>(
                    _pathResolver.GetMarketPurchasePopupPath(featureName, themeName),
                    viewContext, token,
                    (int) GameErrorCode.MARKET_CREATE_PURCHASE_COMPLETE_POPUP_VIEW_FAILED), token, nameof(CreateMarketPurchaseCompletePopupViewAsync))
                .WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardComponent, rewardModels, token)).RunAsync();
            // A cancelled flow shows an error popup with CREATE_RESOURCE_FAILED, guarded by the
            // token's cancellation state. The cancelled result is still returned to the caller.
            if (createViewOperationResult.IsCancelled)
            {
                await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token, (int) GameErrorCode.CREATE_RESOURCE_FAILED);
            }

            return createViewOperationResult;
        }

        public Task<IOperationResult<IMarketDiscountActivationPopupView>>
            CreateDiscountActivationPopupViewAsync(
                string featureName,
                string themeName,
                MarketPromotionOptionsModel promotionOptionsModel,
                IViewContext viewContext,
                CancellationToken token)
        {
            // After loading, the popup is set up with the promotion options model, so it shows
            // those values when it opens.
            return new ViewFactoryFlow<IMarketDiscountActivationPopupView>(() => CreateViewAsync<IMarketDiscountActivationPopupView>(
                    _pathResolver.GetMarketDiscountActivationPopupPath(featureName, themeName), viewContext, token,
                    (int) GameErrorCode.CREATE_RESOURCE_FAILED), token, nameof(CreateDiscountActivationPopupViewAsync))
                .WithVoid(view => view.Setup(promotionOptionsModel)).RunAsync();
        }
        
        public Task<IOperationResult<IMarketTakeOrLeaveDiscountActivationPopupView>>
            CreateTakeOrLeaveDiscountActivationPopupViewAsync(
                string featureName,
                string themeName,
                int percentage,
                IViewContext viewContext,
                CancellationToken token)
        {
            // The discount percentage is the only setup data this popup receives.
            return new ViewFactoryFlow<IMarketTakeOrLeaveDiscountActivationPopupView>(() => CreateViewAsync<IMarketTakeOrLeaveDiscountActivationPopupView>(
                    _pathResolver.GetMarketTakeOrLeaveDiscountActivationPopupPath(featureName, themeName), viewContext, token,
                    (int) GameErrorCode.CREATE_RESOURCE_FAILED), token, nameof(CreateTakeOrLeaveDiscountActivationPopupViewAsync))
                .WithVoid(view => view.Setup(percentage)).RunAsync();
        }
        
        public  Task<IOperationResult<IMarketCloseTakeOrLeaveDiscountPopupView>>
            CreateTakeOrLeaveDiscountLoseConfirmationPopupViewAsync(
                string featureName,
                string themeName,
                IViewContext viewContext,
                CancellationToken token)
        {
            // The lose-confirmation popup needs no setup, so the plain load result is returned
            // without a flow.
            return  CreateViewAsync<IMarketCloseTakeOrLeaveDiscountPopupView>(
                    _pathResolver.GetMarketCloseTakeOrLeaveDiscountPopupPath(featureName, themeName), viewContext, token,
                    (int) GameErrorCode.CREATE_RESOURCE_FAILED);
        }

        public Task<IOperationResult<IMarketUpdatedPopupView>>
            CreateMarketUpdatedPopupViewAsync(
                string featureName,
                string themeName,
                IViewContext viewContext,
                CancellationToken token)
        {
            // As with the lose-confirmation popup, the updated-market popup is returned exactly as
            // loaded.
            return CreateViewAsync<IMarketUpdatedPopupView>(
                _pathResolver.GetMarketUpdatedPopupPath(featureName, themeName), viewContext, token,
                (int) GameErrorCode.CREATE_RESOURCE_FAILED);
           
        }
    }
}
