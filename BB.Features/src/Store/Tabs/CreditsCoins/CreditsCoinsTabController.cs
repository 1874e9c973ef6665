/*
 * Drives the credits-and-coins store tab. OnInitialize builds the tab view on the popup root node.
 * OnStartAsync first creates an optional sticky tile, then a tile line controller that fills
 * TileViews, and then hands both to the view, which becomes the popup's tab view. Purchase events
 * request a store update. Freebie collect events first refresh the store balance under a spinner
 * and an update lock for boost or power-up rewards, then play the normal or VIP collect animation,
 * and finally pass the reward to the rewards handler. After each await the controller re-checks
 * whether it was disposed, and it disposes any sticky tile view it already created before bailing
 * out.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Analytics;
using BB.Features.Store.Commands;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Tabs.Basis;
using BB.Features.Store.Tabs.CreditsCoins.Views;
using BB.Features.Store.Tiles.StickyTiles;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Tabs.CreditsCoins.Views.Animations;
using BB.Features.Store.Extensions.Freebies.Tile.Events;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.ErrorHandling;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.Store.TilesLine;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.CreditsCoins
{
    internal class CreditsCoinsTabController : StoreTabControllerBase
    {
        /// <summary>
        /// Called once in OnInitialize with the popup root node; the view it returns is disposed in
        /// OnDispose.
        /// </summary>
        private readonly Func<ContainerNode, ICreditsCoinsTabView> _createTabFunc;
        private readonly ICreateControllerCommand _createControllerCommand;

        private readonly IStoreUpdateService _storeUpdateService;
        private readonly ICreateStickyTileControllerCommand _createStickyTileControllerCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly ICollectStoreBalanceCommand _collectStoreBalanceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsHandler _rewardsHandler;

        /// <summary>
        /// Must exist before OnStartAsync, because CreateTilesTableAsync passes it into the tile
        /// line parameters.
        /// </summary>
        private ICreditsCoinsTabView _tabView;

        public CreditsCoinsTabController(StoreTilesControllerParameters parameters, Func<ContainerNode, ICreditsCoinsTabView> createTabFunc,
            ICreateControllerCommand createControllerCommand, IStoreUpdateService storeUpdateService,
            ICreateStickyTileControllerCommand createStickyTileControllerCommand, IErrorHandler errorHandler, ICollectStoreBalanceCommand collectStoreBalanceCommand,
            IOverlayFactory overlayFactory, IStoreAnalytics storeAnalytics, IRewardsHandler rewardsHandler)
            : base(parameters, storeAnalytics)
        {
            _createTabFunc = createTabFunc;
            _createControllerCommand = createControllerCommand;

            _storeUpdateService = storeUpdateService;
            _createStickyTileControllerCommand = createStickyTileControllerCommand;
            _errorHandler = errorHandler;
            _collectStoreBalanceCommand = collectStoreBalanceCommand;
            _overlayFactory = overlayFactory;
            _rewardsHandler = rewardsHandler;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _tabView = _createTabFunc(StorePopupView.RootNode);
        }

        protected override void OnDispose()
        {
            // The module registers the view as externally owned, so the container does not dispose
            // it and this controller does.
            _tabView.Dispose();
            base.OnDispose();
        }

        protected override async Task<bool> OnStartAsync()
        {
            // The dead check follows the await because the controller can be disposed while the
            // base start is pending.
            if (!await base.OnStartAsync().ConfigureAwait(true) || IsControllerDead)
            {
                return false;
            }

            // CreateViewAsync also returns false when the tile line produced no tiles, so start
            // fails even for a live controller.
            if (!await CreateViewAsync() || IsControllerDead)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Returning true marks an event as handled here; any other event goes to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case PurchaseCompletedOnTileEvent _:
                    _storeUpdateService.RequestUpdate(StoreUpdatingReason.CashPurchaseMade);
                    return true;
                case CollectFreebieRewardEvent collectFreebieRewardEvent:
                    // The method is async void, so the event counts as handled at once, while
                    // collection carries on after this returns.
                    CollectFreebieReward(collectFreebieRewardEvent);
                    return true;
            }

            return base.HandleEvent(e);
        }

        private async void CollectFreebieReward(CollectFreebieRewardEvent collectFreebieRewardEvent)
        {

            CollectFreebieBaseModel collectFreebieModel = collectFreebieRewardEvent.CollectFreebieModel;
            IFreebieTileView freebieTileView = collectFreebieRewardEvent.FreebieTileView;
            string freebieSkin = collectFreebieRewardEvent.FreebieTileModel.TileAsset;
            RewardModel reward = collectFreebieModel.Reward;
            bool isVipAnimationEnabled = collectFreebieModel.IsVipAnimationEnabled;
            
            using IViewContext childContext = ViewContext.CreateChild();
            
            // Only boost rewards and Powerups-type rewards refresh the store balance before the
            // animation; other rewards go straight to the animation.
            if (IsStoreBalanceUpdateRequired(reward))
            {
                using IDisposable lockContext = _storeUpdateService.LockUpdate();
                using var overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay);

                await
                    CheckUpdateBalanceAsync(childContext)
                        .ConfigureAwait(true);
                if (IsControllerDead)
                {
                    return;
                }
            }

            // The VIP flag from the collect model picks the animation; both variants take the same
            // skin, tile view, reward, context and stop token.
            await (isVipAnimationEnabled
                    ? _tabView.CreditsCoinsTabAnimator.PlayFreebieCollectVipAnimationAsync(freebieSkin, freebieTileView, reward, childContext, StopToken)
                    : _tabView.CreditsCoinsTabAnimator.PlayFreebieCollectAnimationAsync(freebieSkin, freebieTileView, reward, childContext, StopToken))
                .ConfigureAwait(true);

            // The reward is handed on only if the controller survived the animation, and it is
            // passed as a one-element id array.
            if (IsControllerAlive)
            {
                await _rewardsHandler.HandleAsync(this, new[] { reward.Id }, RewardsHandlerSettings.DefaultRequested, childContext);
            }
        }

        /// <summary>
        /// For example, a reward whose Type is Powerups returns true even when IsBoostReward is
        /// false.
        /// </summary>
        private static bool IsStoreBalanceUpdateRequired(RewardModel reward)
        {
            return reward.IsBoostReward() || reward.Type == RewardType.Powerups;
        }

        private Task CheckUpdateBalanceAsync(IViewContext childContext)
        {
            return _collectStoreBalanceCommand.ExecuteAsync(childContext, StopToken);
        }

        /// <summary>
        /// Returns true only when the controller is still alive and at least one tile view exists.
        /// On every failure path it disposes the sticky tile view it obtained, so no tile is left
        /// without an owner.
        /// </summary>
        private async Task<bool> CreateViewAsync()
        {
            ITileView stickyTileView = null;
            var stickyTileResult = await CreateStickyTileAsync().ConfigureAwait(true);
            
            if (IsControllerDead)
            {
                // The result is not completed when there was no sticky tile or it failed to load;
                // only a completed result holds a view to dispose.
                stickyTileResult.DisposeIfCompleted();
                return false;
            }
            
            if (stickyTileResult.IsCompleted)
            {
                stickyTileView = stickyTileResult.Result;
            }
            
            await CreateTilesTableAsync().ConfigureAwait(true);
            
            // DisposeIfNotNull covers the case where no sticky tile was created, so stickyTileView
            // is still null here.
            if (IsControllerDead || TileViews.IsNullOrEmpty())
            {
                stickyTileView.DisposeIfNotNull();
                return false;
            }
            
            // The popup receives the view only on this success path; every failure path leaves
            // StorePopupView.TabView as it was.
            _tabView.Initialize(TileViews, stickyTileView);
            StorePopupView.TabView = _tabView;
            return true;
        }

        /// <summary>
        /// Returns an empty result in three cases: the tab has no sticky tile, the controller died
        /// while the tile was starting, or the command produced no view. Only the last case is
        /// reported, as a reportable error that carries the tab type and context.
        /// </summary>
        private async Task<OperationResult<ITileView>> CreateStickyTileAsync()
        {
            if (StoreTabModel.HasStickyTile)
            {
                var storeTabContext = new StoreTabContextModel(StoreTabModel.Type, StoreTabModel.Context);
                // The command fills this list; it is read after the child controller has started,
                // and only the first view is used.
                var tilesViews = new System.Collections.Generic.List<ITileView>();
                await _createStickyTileControllerCommand
                    .Execute(this, storeTabContext, StoreTabModel.StickyTileModel, tilesViews, StopToken)
                    .ControllerStarted.ConfigureAwait(true);
                
                if (IsControllerDead)
                {
                    return new OperationResult<ITileView>();
                }
                
                if (tilesViews.Count != 0)
                {
                    return new OperationResult<ITileView>(tilesViews.First());
                }

                _errorHandler.Handle(new ReportableError(100710,
                    "Sticky advert tile cannot be loaded.").WithErrorContext(new TabStoreErrorContext(storeTabContext.Tab, storeTabContext.Context)));
            }

            return new OperationResult<ITileView>();
        }

        private Task CreateTilesTableAsync()
        {
            // TileViews is passed to the tile line controller and checked afterwards in
            // CreateViewAsync; a null or empty collection makes start fail.
            var parameters = new TilesLineController.Parameters(StoreTabModel.TilesLine, TileViews, _tabView);
            return _createControllerCommand
                .CreateAndAddController<TilesLineController, TilesLineController.Parameters>(this, parameters)
                .ControllerStarted;
        }
    }
}
