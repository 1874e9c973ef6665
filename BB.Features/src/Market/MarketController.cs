/*
 * Runs one market screen. On start it builds a presenter whose view factories are lambdas bound to
 * the feature name, theme name and stop token. It then adds the presenter's view to the canvas,
 * seeds the symbol balance and subscribes to offer-purchase and promotion-expiry events. A clicked
 * offer is sent to the server under an invisible overlay. Success shows rewards, lowers the
 * balance, passes reward ids on and refreshes the market. Failure closes the game, shows features
 * or a not-enough-balance hint, or shows an updated-market popup and refreshes. Results that
 * arrive after the controller has died, or that were cancelled, are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Market.Common.Communication;
using BB.Features.Market.Common.Events;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources;
using BB.Features.Market.Common.Resources.Views.Popups;
using BB.Features.Market.Common.Utils;
using BB.Features.Market.Presenters;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Utils;
using BB.Features.Utils.Showing;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using BB.Commands;

namespace BB.Features.Market
{
    internal class MarketController : ControllerBase
    {
        /// <summary>
        /// Inputs for one market screen. FeatureName and ThemeName go to every view factory call;
        /// MarketSymbolsBalance seeds the presenter's balance once its view exists.
        /// </summary>
        internal class Parameters
        {
            public readonly string FeatureName;
            public readonly string ThemeName;

            public readonly MarketModel Market;
            public readonly int MarketSymbolsBalance;

            public Parameters(string featureName, string themeName, MarketModel market, int marketSymbolsBalance)
            {
                FeatureName = featureName;
                ThemeName = themeName;
                
                Market = market;
                MarketSymbolsBalance = marketSymbolsBalance;
            }
        }

        private readonly Parameters _parameters;

        private readonly IMarketViewFactory _viewFactory;
        private readonly IMarketPresenterFactory _marketPresenterFactory;
        private readonly IMarketCommunicationService _marketCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;

        /// <summary>
        /// Assigned in InitializePresenterAsync, so it is still null until OnStart has run that
        /// far.
        /// </summary>
        private IMarketPresenter _marketPresenter;

        public MarketController(
            Parameters parameters,
            IMarketViewFactory viewFactory,
            IMarketPresenterFactory marketPresenterFactory,
            IMarketCommunicationService marketCommunicationService,
            IOverlayFactory overlayFactory,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler)
        {
            _parameters = parameters;
            _viewFactory = viewFactory;
            _marketPresenterFactory = marketPresenterFactory;
            _marketCommunicationService = marketCommunicationService;
            _overlayFactory = overlayFactory;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Nothing happens here; all setup runs asynchronously from OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void, so OnStart returns before the presenter's view exists; promotions are
        /// applied only once creation has finished and the controller is still alive.
        /// </summary>
        protected override async void OnStart()
        {
            await InitializePresenterAsync();

            if (IsControllerDead)
            {
                return;
            }

            _marketPresenter.ApplyActivePromotions();
        }

        protected override void OnStop()
        {
            _marketPresenter.OfferPurchaseRequested -= OnOfferClicked;
            _marketPresenter.PromotionExpired -= OnPromotionExpired;
        }
        
        protected override void OnDispose()
        {
            // The null-conditional covers disposal before OnStart has assigned the presenter.
            _marketPresenter?.DisposeIfNotNull();
        }

        /// <summary>
        /// The presenter receives factories rather than views, so it decides when each view, offer
        /// view or tooltip is built. Each factory passes StopToken, so stopping the controller
        /// cancels pending view loads. ShowFeaturesAsync is handed over too, so the presenter can
        /// trigger features itself.
        /// </summary>
        private async Task InitializePresenterAsync()
        {
            _marketPresenter = _marketPresenterFactory.CreateMarketPresenter(
                _parameters.Market,
                m => _viewFactory.CreateMarketViewAsync(_parameters.FeatureName, _parameters.ThemeName, m, StopToken),
                m => _viewFactory.CreateMarketOfferViewAsync(_parameters.FeatureName, _parameters.ThemeName, m,
                    StopToken),
                () => _viewFactory.CreateMarketPrePurchaseLockedTooltipViewAsync(_parameters.FeatureName,
                    _parameters.ThemeName, StopToken),
                () => _viewFactory.CreateMarketReplacingOfferLockedTooltipViewAsync(_parameters.FeatureName, 
                    _parameters.ThemeName, StopToken),
                ShowFeaturesAsync,
                StopToken);

            var createViewResult = await _marketPresenter.CreateViewAsync(StopToken);

            if (IsControllerDead)
            {
                return;
            }
            
            // Tells parent controllers the outcome: an empty OperationResult when view creation
            // was cancelled, otherwise one wrapping the presenter.
            DispatchBubblingEvent(new CreateMarketPresenterOperationEvent(createViewResult.IsCancelled
                ? new OperationResult<IMarketPresenter>()
                : new OperationResult<IMarketPresenter>(_marketPresenter)));
            
            // The two handlers are attached last, after the view is on the canvas and the balance
            // is set; OnStop detaches the same pair.
            Canvas.AddChild(_marketPresenter.View);
            _marketPresenter.SetMarketSymbolsBalance(_parameters.MarketSymbolsBalance);
            
            _marketPresenter.OfferPurchaseRequested += OnOfferClicked;
            _marketPresenter.PromotionExpired += OnPromotionExpired;
        }

        /// <summary>
        /// Event handler, hence async void. It refetches the market by MarketId under a spinner
        /// overlay that is disposed on every exit, including the early return. A success refreshes
        /// the active promotions; any other result requests closing the game.
        /// </summary>
        private async void OnPromotionExpired()
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
            {
                var currentMarketResult =
                    await _marketCommunicationService.GetDataAsync(_marketPresenter.Model.MarketId, childViewContext,
                        StopToken);

                // A cancelled request or a dead controller leaves the presenter untouched.
                if (IsControllerDead || currentMarketResult.IsCancelled)
                {
                    return;
                }
                
                var currentMarket = currentMarketResult.Result;

                if (currentMarket.IsSuccess)
                {
                    _marketPresenter.UpdateActivePromotions(currentMarket.SuccessData);
                }
                else
                {
                    RequestCloseGame();
                }
            }
        }

        /// <summary>
        /// Maps the clicked number to a model offer; an unknown number gives null and the click is
        /// ignored.
        /// </summary>
        private async void OnOfferClicked(int offerNumber)
        {
            var offer = _marketPresenter.Model.GetOffer(offerNumber);

            if (offer != null)
            {
                await PurchaseOfferAsync(offer);
            }
        }

        /// <summary>
        /// The invisible overlay stays up for the whole awaited chain inside the using block,
        /// request and result handling alike. The request carries the market id, offer number and
        /// offer hash.
        /// </summary>
        private async Task PurchaseOfferAsync(MarketOfferModel offer)
        {
            using var childViewContext = ViewContext.CreateChild();
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                var purchaseResult = await _marketCommunicationService.PurchaseMarketOfferAsync(
                    _marketPresenter.Model.MarketId, offer.OfferNumber, offer.Hash, childViewContext, StopToken);

                if (IsControllerDead || purchaseResult.IsCancelled)
                {
                    return;
                }
                
                var purchaseResultModel = purchaseResult.Result;

                if (purchaseResultModel.IsSuccess)
                {
                    // childViewContext is handed on so the rewards handler runs inside the same
                    // context as the overlay.
                    await ProcessSuccessfulPurchaseAsync(offer, purchaseResultModel.SuccessData, childViewContext);
                }
                else
                {
                    await ProcessFailedPurchaseAsync(offer.OfferNumber, purchaseResultModel.Status,
                        purchaseResultModel.FailedData);
                }
            }
        }

        /// <summary>
        /// Popup type Special shows a completion popup; every other type plays the instant-purchase
        /// animation on the market view.
        /// </summary>
        private Task ProcessSuccessfulPurchaseAsync(
            MarketOfferModel offer,
            MarketSuccessPurchaseModel result,
            IViewContext viewContext)
        {
            Func<Task> showAction;

            if (offer.MarketPurchasePopupType == MarketPurchasePopupType.Special)
            {
                showAction = () => ShowPurchasePopupAsync(result.RewardViews);
            }
            else
            {
                showAction = () => ShowInstantPurchaseAsync(result.RewardViews);
            }

            // The new balance is computed before the flow starts, e.g. balance 100 and price 30
            // give 70, and it is applied only after the show step. There is no clamp, so a price
            // above the balance gives a negative number.
            var marketSymbolsBalance = _marketPresenter.MarketSymbolsBalance;

            var newMarketSymbolsBalance = marketSymbolsBalance - offer.ActualPriceAmount;

            // Steps run in order: show the rewards, set the balance, pass reward ids to the
            // handler with the no-visualization settings (the rewards were already shown in the
            // first step), replace the market model, then re-apply promotions from that model.
            return new Flow(StopToken, nameof(PurchaseOfferAsync))
                .WithTask(showAction)
                .WithVoid(() => _marketPresenter.SetMarketSymbolsBalance(newMarketSymbolsBalance))
                .WithTask(() => _rewardsHandler.HandleAsync(this, result.RewardsIds,
                    RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings,
                    viewContext))
                .WithTask(() => _marketPresenter.UpdateMarketAsync(result.MarketModel, StopToken))
                .WithVoid(() => _marketPresenter.UpdateActivePromotions(result.MarketModel))
                .Run();
        }

        private Task ProcessFailedPurchaseAsync(
            int offerNumber,
            MarketPurchaseStatus status,
            MarketFailedPurchaseModel result)
        {
            // Failed closes the game and NotEnoughPoints shows features or the balance hint.
            // OfferChanged shows a popup, then refreshes. Any other status does nothing.
            switch (status)
            {
                case MarketPurchaseStatus.Failed:
                    RequestCloseGame();

                    return Task.CompletedTask;

                case MarketPurchaseStatus.NotEnoughPoints:
                    // A null or empty feature array falls back to the presenter's
                    // not-enough-balance display for this offer.
                    if (!result.Features.IsNullOrEmpty())
                    {
                        return ShowFeaturesAsync(result.Features);
                    }
                    else
                    {
                        return _marketPresenter.ShowNotEnoughBalanceAsync(offerNumber, StopToken);
                    }

                case MarketPurchaseStatus.OfferChanged:
                    // The market is refreshed from result.Market only after the popup step's task
                    // completes, and promotions are re-applied after that.
                    return new Flow(StopToken, nameof(PurchaseOfferAsync))
                        .WithTask(ShowMarketUpdatedPopupAsync)
                        .WithTask(() => _marketPresenter.UpdateMarketAsync(result.Market, StopToken))
                        .WithVoid(() => _marketPresenter.UpdateActivePromotions(result.Market))
                        .Run();
                    
                default:
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// The popup factory gets its view context from the show utility, not from the controller.
        /// </summary>
        private Task ShowPurchasePopupAsync(RewardModel[] rewardModels)
        {
            return this.ShowPopupAsync(
                vc => _viewFactory.CreateMarketPurchaseCompletePopupViewAsync(_parameters.FeatureName,
                    _parameters.ThemeName, rewardModels, vc, StopToken));
        }

        /// <summary>
        /// Fills the view's instant rewards component first, then plays the instant purchase action
        /// on FramePulse; the second step waits for the first.
        /// </summary>
        private Task ShowInstantPurchaseAsync(IReadOnlyList<RewardModel> rewardViews)
        {
            return new Flow(StopToken, nameof(ShowInstantPurchaseAsync))
                .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(_marketPresenter.View.InstantRewardsComponent, rewardViews, StopToken))
                .WithTask(() => _marketPresenter.View.GetInstantPurchaseAction().StartActionAsync(_marketPresenter.View.FramePulse, StopToken))
                .Run();
        }

        private Task ShowMarketUpdatedPopupAsync()
        {
            return this.ShowPopupAsync(vc => _viewFactory.CreateMarketUpdatedPopupViewAsync(_parameters.FeatureName,
                _parameters.ThemeName, vc, StopToken));
        }

        /// <summary>
        /// Builds a fresh showing behavior on each call through the resolver, configured for market
        /// popups. Creation, overlay and display are left to the shared utility, with the
        /// controller's ViewContext. TView must be a content view that yields a Unit result.
        /// </summary>
        private Task ShowPopupAsync<TView>(Func<IViewContext, Task<IOperationResult<TView>>> popupFactory)
            where TView : class, IContentViewWithResult<Unit>
        {
            var showingBehavior = _showingBehaviorFactoryResolver()
                .Setup(MarketShowingBehaviorUtils.SetupPopupShowingBehavior)
                .Create();
            
            return SaveUpShowPopupUtils.CreateAndShowPopupAsync(_showPopupCommand, _overlayFactory, popupFactory,
                ViewContext, StopToken, showingBehavior: showingBehavior);
        }

        /// <summary>
        /// Dispatches only while the controller is alive. Every call in this class leaves features
        /// null.
        /// </summary>
        private void RequestCloseGame(FeatureModel[] features = null)
        {
            if (IsControllerAlive)
            {
                DispatchBubblingEvent(new SaveUpRequestCloseEvent(features));
            }
        }
        
        /// <summary>
        /// Shared by the presenter, passed at creation, and by the NotEnoughPoints path.
        /// </summary>
        private Task ShowFeaturesAsync(FeatureModel[] features)
        {
            return SaveUpFeaturesUtils.ShowFeaturesAsync(this, 
                _featuredTriggeringSystem,
                features);
        }
    }
}
