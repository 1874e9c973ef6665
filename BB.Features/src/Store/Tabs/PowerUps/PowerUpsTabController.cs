/*
 * Drives the store's power-ups tab. On start it builds the balance tile and the tiles line, then
 * hands both to the tab view and attaches the tab to the store popup. HandleEvent records state
 * that later handlers read. The last tile purchase selects the particle animation path. The
 * payment type sets _isCashPurchase, which decides whether the balance is refreshed by the
 * collect-balance command or by requesting a full store update. ClaimFinished drives the enroll
 * animation. It is subscribed only after views are built and is unsubscribed in OnStop, together
 * with the balance tile's click handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.PowerUps.Models;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using BB.Features.Store.Analytics;
using BB.Features.Store.Commands;
using BB.Features.Store.Common;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Basis;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Views;
using BB.Features.Store.TilesLine;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.User.Inventory.PowerUps;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.PowerUps
{
    internal class PowerUpsTabController : StoreTabControllerBase
    {
        /// <summary>
        /// Builds the tab view under a given root node. It is called once in OnInitialize with the
        /// popup's root node.
        /// </summary>
        private readonly Func<ContainerNode, IPowerUpsTabView> _createTabFunc;
        private readonly IStoreBalanceRepository _storeBalanceRepository;
        private readonly IStoreViewFactory _storeViewFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IStoreUpdateService _storeUpdateService;
        private readonly ICreatePowerUpsBalanceTileCommand _createPowerUpsBalanceTileCommand;
        private readonly IPowerUpsEventProducer _powerUpsEventProducer;
        private readonly ICollectStoreBalanceCommand _collectStoreBalanceCommand;
        private readonly IStoreAnalytics _storeAnalytics;
        private readonly IRewardsManager _rewardsManager;
        private readonly IOverlayFactory _overlayFactory;

        private IPowerUpsTabView _tabView;
        /// <summary>
        /// Set by PurchaseCompletedOnTileEvent and cleared as soon as its particle animation
        /// starts. When it is non-null, the next claim animates from that purchased tile.
        /// </summary>
        private PurchaseCompletedOnTileEvent _lastPurchaseCompletedEvent;
        /// <summary>
        /// True when the last completed featured payment was not in-game currency. It keeps that
        /// value until another completed payment changes it.
        /// </summary>
        private bool _isCashPurchase;
        /// <summary>
        /// Remains null until CreateViewsAsync succeeds, which is why OnStop checks it before
        /// unhooking the click handler.
        /// </summary>
        private IPowerUpsBalanceTileView _powerUpsBalanceTileView;

        public PowerUpsTabController(StoreTilesControllerParameters parameters, Func<ContainerNode, IPowerUpsTabView> createTabFunc, IStoreBalanceRepository storeBalanceRepository,
                                     IStoreViewFactory storeViewFactory, IPowerUpsEventProducer powerUpsEventProducer,
                                     ICollectStoreBalanceCommand collectStoreBalanceCommand, IStoreAnalytics storeAnalytics,
                                     IRewardsManager rewardsManager, IOverlayFactory overlayFactory, ICreateControllerCommand createControllerCommand,
                                     IStoreUpdateService storeUpdateService, ICreatePowerUpsBalanceTileCommand createPowerUpsBalanceTileCommand)
            : base(parameters, storeAnalytics)
        {
            _createTabFunc = createTabFunc;
            _storeBalanceRepository = storeBalanceRepository;
            _storeViewFactory = storeViewFactory;
            _powerUpsEventProducer = powerUpsEventProducer;
            _collectStoreBalanceCommand = collectStoreBalanceCommand;
            _storeAnalytics = storeAnalytics;
            _rewardsManager = rewardsManager;
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
            _storeUpdateService = storeUpdateService;
            _createPowerUpsBalanceTileCommand = createPowerUpsBalanceTileCommand;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _tabView = _createTabFunc(StorePopupView.RootNode);
        }

        protected override void OnDispose()
        {
            _powerUpsBalanceTileView = null;
            _tabView.Dispose();
            base.OnDispose();
        }

        protected override async Task<bool> OnStartAsync()
        {
            // Each await is followed by an IsControllerDead check because the controller can be
            // torn down while waiting. Continuing after that would work on disposed views.
            if (await base.OnStartAsync() == false || IsControllerDead)
                return false;

            if (await CreateViewsAsync() == false || IsControllerDead)
                return false;

            // Subscribing only after the views exist means a claim animation always has the tab
            // animator and the balance tile to act on.
            _powerUpsEventProducer.ClaimFinished += OnPowerUpsClaimFinished;
            return true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_powerUpsBalanceTileView != null)
            {
                _powerUpsBalanceTileView.ItemClicked -= OnBalanceItemClicked;
            }
            _powerUpsEventProducer.ClaimFinished -= OnPowerUpsClaimFinished;
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The tile purchase is consumed here and only stored, so the base handler never sees
            // it. PlayPowerUpsEnrollAnimationAsync reads it later.
            if (e is PurchaseCompletedOnTileEvent purchaseCompletedEvent)
            {
                _lastPurchaseCompletedEvent = purchaseCompletedEvent;
                return true;
            }
            else if (e is FeaturedSystemPaymentEvent featuredSystemPaymentEvent && featuredSystemPaymentEvent.IsPaymentCompleted)
            {
                // In-game currency payments claim their rewards here and are consumed. Cash
                // payments set the flag and fall through to the base handler.
                if (featuredSystemPaymentEvent.Ticket.PaymentType == PaymentType.InGameCurrency)
                {
                    _isCashPurchase = false;
                    _rewardsManager.ClaimRewards(featuredSystemPaymentEvent.Ticket.Rewards);
                    return true;
                }
                _isCashPurchase = true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The update lock covers only the animation. The cash-purchase update request is made
        /// after the lock is released, and only if the controller is still alive.
        /// </summary>
        private async void OnPowerUpsClaimFinished(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps)
        {
            using (_storeUpdateService.LockUpdate())
            {
                await PlayPowerUpsEnrollAnimationAsync(claimedPowerUps);
            }
            if (IsControllerAlive == false) return;
            if (_isCashPurchase)
            {
                // Cash purchases refresh through a store update, because
                // PlayPowerUpsEnrollAnimationAsync skips the balance collection for them.
                _storeUpdateService.RequestUpdate(StoreUpdatingReason.CashPurchaseMade);
            }
        }

        /// <summary>
        /// Each click creates a new tooltip and shows it at the clicked item's placeholder. The
        /// tooltip is disposed once its ShowingTask completes.
        /// </summary>
        private async void OnBalanceItemClicked(ContainerNode tooltipPlaceholder, StorePowerUpsModel powerUpsModel)
        {
            var createViewResult = await _storeViewFactory.CreatePowerUpsBalanceTooltipAsync(StopToken);

            if (createViewResult.IsCancelled || IsControllerDead)
            {
                createViewResult.DisposeIfCompleted();
                return;
            }

            using (var tooltip = createViewResult.Result)
            {
                tooltip.SetTooltipData(powerUpsModel);
                tooltip.Show(tooltipPlaceholder);
                await tooltip.ShowingTask;
            }
        }

        private async Task PlayPowerUpsEnrollAnimationAsync(IReadOnlyDictionary<PowerUpType, int> claimedPowerUps)
        {
            // An invisible overlay covers the whole animation. It is disposed when the using block
            // exits, early returns included.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                if (_lastPurchaseCompletedEvent != null)
                {
                    var getParticleItemView = await _storeViewFactory.CreateParticleItemAsync(StopToken);

                    if (IsControllerDead || getParticleItemView.IsCancelled)
                    {
                        getParticleItemView.DisposeIfCompleted();
                        return;
                    }

                    var particleItemView = getParticleItemView.Result;
                    var tileView = _lastPurchaseCompletedEvent.TileView;
                    var purchaseComponentId = _lastPurchaseCompletedEvent.PurchaseComponentId;
                    //reset the event to avoid event buffering since animation can take a lot of time
                    _lastPurchaseCompletedEvent = null;
                    // The tile and component id are copied into locals before the field is
                    // cleared, so the animation still gets them.
                    await _tabView.PowerUpsTabAnimator.PlayParticlesOnTileAndEnrollOnBalanceAnimationsAsync(claimedPowerUps, tileView, purchaseComponentId, particleItemView, StopToken);
                }
                else
                {
                    // Without a recorded tile purchase, the claimed power-ups only animate into
                    // the balance tile.
                    await _tabView.PowerUpsTabAnimator.PlayEnrollOnBalanceAnimationsAsync(claimedPowerUps, StopToken);
                }

                if (IsControllerAlive == false) return;
                // Balance collection and its analytics event happen here only for non-cash
                // purchases. Cash purchases instead request a store update in
                // OnPowerUpsClaimFinished.
                if (!_isCashPurchase)
                {
                    _storeAnalytics.SendStoreBalanceIsUpdatingOnPaymentComplete(StoreTab.PowerUps);
                    await CheckUpdateBalanceAsync();
                }
            }
        }

        private async Task<bool> CreateViewsAsync()
        {
            // Builds the balance tile from the repository's grouped power-ups. On success this
            // controller takes ownership of the tile.
            var createBalanceTileResult = await _createPowerUpsBalanceTileCommand.ExecuteAsync(_storeBalanceRepository.PowerUps, StopToken);

            if (IsControllerDead || createBalanceTileResult.IsCancelled)
            {
                createBalanceTileResult.DisposeIfCompleted();
                return false;
            }

            _powerUpsBalanceTileView = createBalanceTileResult.Result;

            await CreateTilesTableAsync();
            // If no tiles were produced, the tab is not shown and the balance tile is disposed.
            // Returning false also stops OnStartAsync before it subscribes to claims.
            if (IsControllerDead || TileViews.IsNullOrEmpty())
            {
                _powerUpsBalanceTileView.DisposeIfNotNull();
                return false;
            }
            // The click handler is hooked only on success, which matches the null check in OnStop.
            _powerUpsBalanceTileView.ItemClicked += OnBalanceItemClicked;

            _tabView.Initialize(TileViews, _powerUpsBalanceTileView);
            // The popup receives the tab view only after it has been initialized with both the
            // tiles and the balance tile.
            StorePopupView.TabView = _tabView;
            return true;
        }

        private Task CreateTilesTableAsync()
        {
            // TileViews is passed to the child controller and checked for content once the child
            // has started.
            var parameters = new TilesLineController.Parameters(StoreTabModel.TilesLine, TileViews, _tabView);
            var controller = _createControllerCommand.CreateAndAddController<TilesLineController, TilesLineController.Parameters>(this, parameters);
            // The child is added under this controller. The returned task completes when the child
            // reports that it has started.
            return controller.ControllerStarted;
        }

        private async Task CheckUpdateBalanceAsync()
        {
            // The collect-balance command runs in a child view context, which is disposed as soon
            // as the command finishes.
            using (var childViewContext = ViewContext.CreateChild())
            {
                await _collectStoreBalanceCommand.ExecuteAsync(childViewContext, StopToken);
            }
        }
    }
}
