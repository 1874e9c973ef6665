/*
 * Runs the boosts tab of the store popup. It builds the tab view and a balance tile that lists the
 * player's boosts, starts a tiles-line child controller, and keeps the balance tile in step as
 * boosts are bought, collected from freebie tiles, granted by video ads, or expire. HandleEvent
 * stores events from child tiles in fields, and the later BoostActivated callback reads those
 * fields to pick which accrual animation to play. Each balance change refreshes the balance
 * through the collect command, animates, then rebuilds the table model and hands the active boosts
 * to the countdown holder. Most of these flows hold _storeUpdateService.LockUpdate() while they
 * run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Events;
using BB.Features.Inventory;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Analytics;
using BB.Features.Store.Commands;
using BB.Features.Store.Common;
using BB.Features.Store.Extensions.Freebies.Tile.Events;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Basis;
using BB.Features.Store.Tabs.Basis.Events;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.Boosts.Views;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.Store.TilesLine;
using BB.Features.VideoAds.Rewarding;
using BB.Features.VideoAds.Rewarding.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.Utils;
using Core;
using DynamicConfig;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts
{
    internal class BoostsTabController : StoreTabControllerBase
    {
        private readonly Func<ContainerNode, IBoostTabView> _createTabFunc;
        private readonly IStoreViewFactory _storeViewFactory;
        private readonly IStoreBalanceRepository _storeBalanceRepository;
        private readonly ICollectStoreBalanceCommand _collectStoreBalanceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IStoreAnalytics _storeAnalytics;
        /// <summary>
        /// Called once in InitializeBoosts with the balance tile's frame pulse and table component;
        /// the holder it returns drives per-boost countdowns and raises Expired.
        /// </summary>
        private readonly Func<IFramePulse, IBoostsBalanceTileTableComponent, IStoreBoostsCountdownHolder>
            _boostsCountdownHolderFactory;
        private readonly IBoostsManager _boostsManager;
        private readonly IErrorHandler _errorHandler;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IRewardsManager _rewardsManager;
        private readonly IStoreUpdateService _storeUpdateService;

        private IBoostTabView _tabView;
        private IStoreBoostsCountdownHolder _boostsCountdownHolder;
        /// <summary>
        /// Set when a tile reports a completed purchase and cleared by
        /// AnimatePurchasedBoostAccrualAsync, which uses it to start particles from that tile and
        /// that purchase component.
        /// </summary>
        private PurchaseCompletedOnTileEvent _lastPurchaseCompletedEvent;
        /// <summary>
        /// A non-null value marks the next activated boost as a freebie. The reference is what
        /// matters here, and AnimateFreeBoostAccrualAsync clears it.
        /// </summary>
        private IFreebieTileView _lastCollectedFreebieTile;
        /// <summary>
        /// A non-null value marks the next activated boost as a video ads reward. It is checked
        /// only after the freebie flag, and AnimateVideoAdsRewardAccrualAsync clears it.
        /// </summary>
        private VideoAdsRewardReceivedEvent _lastVideoAdsRewardReceivedEvent;
        /// <summary>
        /// OnBoostActivated awaits this gate. A purchase start swaps in an unfinished source, and
        /// the purchase finish completes it, so activation handling waits until the purchase flow
        /// has ended.
        /// </summary>
        private TaskCompletionSource<bool> _purchaseCompleteTcs;
        private IBoostsBalanceTileView _balanceTileView;

        public BoostsTabController(
            StoreTilesControllerParameters parameters,
            Func<ContainerNode, IBoostTabView> createTabFunc,
            IStoreViewFactory storeViewFactory,
            IStoreBalanceRepository storeBalanceRepository,
            ICollectStoreBalanceCommand collectStoreBalanceCommand,
            IOverlayFactory overlayFactory,
            IStoreAnalytics storeAnalytics,
            Func<IFramePulse, IBoostsBalanceTileTableComponent, IStoreBoostsCountdownHolder>
                boostsCountdownHolderFactory,
            IBoostsManager boostsManager,
            IErrorHandler errorHandler,
            ICreateControllerCommand createControllerCommand,
            IRewardsManager rewardsManager,
            IStoreUpdateService storeUpdateService)
            : base(parameters, storeAnalytics)
        {
            _createTabFunc = createTabFunc;
            _storeViewFactory = storeViewFactory;
            _storeBalanceRepository = storeBalanceRepository;
            _collectStoreBalanceCommand = collectStoreBalanceCommand;
            _overlayFactory = overlayFactory;
            _storeAnalytics = storeAnalytics;
            _boostsCountdownHolderFactory = boostsCountdownHolderFactory;
            _boostsManager = boostsManager;
            _errorHandler = errorHandler;
            _createControllerCommand = createControllerCommand;
            _rewardsManager = rewardsManager;
            _storeUpdateService = storeUpdateService;

            // Starts already completed, so a boost activated while no purchase is running is not
            // held back.
            _purchaseCompleteTcs = new TaskCompletionSource<bool>();
            _purchaseCompleteTcs.SetResult(true);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The tab view hangs under the popup root node. CreateTilesTableAsync and every
            // animation path use it, so it must exist before OnStartAsync builds the views.
            _tabView = _createTabFunc(StorePopupView.RootNode);

            _createControllerCommand.CreateAndAddController<VideoAdsRewardingStoreController>(
                this,
                null,
                ViewContext,
                null,
                null);
        }

        protected override void OnDispose()
        {
            // Disposed here rather than in OnStop, because the view is created in OnInitialize and
            // lives as long as the controller.
            _tabView.Dispose();

            base.OnDispose();
        }

        protected override async Task<bool> OnStartAsync()
        {
            // Each awaited step can outlast the controller, so liveness is checked after each one
            // and start reports false instead of touching disposed state.
            if (!await base.OnStartAsync() || IsControllerDead)
            {
                return false;
            }

            if (!await CreateViewsAsync() || IsControllerDead)
            {
                return false;
            }

            // Subscribed only after the views exist, because the handler animates _tabView and its
            // balance view; OnStop removes the subscription.
            _boostsManager.BoostActivated += OnBoostActivated;

            return true;
        }

        protected override void OnStop()
        {
            base.OnStop();

            // The null checks cover a start that returned early, before the balance tile or
            // countdown holder was created.
            if (_balanceTileView != null)
            {
                _balanceTileView.TableComponent.BoostBalanceItemClicked -= OnBoostBalanceItemClicked;
            }

            if (_boostsCountdownHolder != null)
            {
                _boostsCountdownHolder.Expired -= OnBoostExpired;
                // Disposing the holder detaches and stops its timer, so no Expired event fires
                // after the tab stops.
                _boostsCountdownHolder.Dispose();
            }

            _boostsManager.BoostActivated -= OnBoostActivated;
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // The purchase start and finish cases break instead of returning, so
                // base.HandleEvent still sees these events.
                case ProductPurchaseStartedEvent _:
                    _purchaseCompleteTcs = new TaskCompletionSource<bool>();
                    break;
                case ProductPurchaseFinishedEvent _:
                    // TrySetResult does not throw when a finish arrives with no matching start and
                    // the source is already complete.
                    _purchaseCompleteTcs.TrySetResult(true);
                    break;
                // The three cases below return true, which claims the event and skips the base
                // handler.
                case PurchaseCompletedOnTileEvent purchaseCompletedOnTileEvent:
                    _lastPurchaseCompletedEvent = purchaseCompletedOnTileEvent;
                    return true;
                case CollectFreebieRewardEvent collectFreebieRewardEvent:
                    _lastCollectedFreebieTile = collectFreebieRewardEvent.FreebieTileView;
                    CollectFreebieReward(collectFreebieRewardEvent);
                    return true;
                case VideoAdsRewardReceivedEvent videoAdsRewardReceivedEvent:
                    _lastVideoAdsRewardReceivedEvent = videoAdsRewardReceivedEvent;
                    CollectVideoAdsReward(videoAdsRewardReceivedEvent);
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Raised by the countdown holder when a boost runs out. It refreshes the balance, plays
        /// the expire animation with the new table and active count, then rebuilds the table, which
        /// also gives the countdown holder the remaining active boosts.
        /// </summary>
        private async void OnBoostExpired(StoreBoostModel storeBoostModel)
        {
            using (_storeUpdateService.LockUpdate())
            {
                _storeAnalytics.SendStoreBalanceIsUpdatingOnExpiredBoost();

                using (var childContext = ViewContext.CreateChild())
                {
                    await CheckUpdateBalanceAsync(childContext);
                }

                if (IsControllerDead)
                {
                    return;
                }

                // Built after the refresh, so the animation moves to the post-refresh balance and
                // not the stale one.
                var boosts = CreateBoostItemsTableModel(_storeBalanceRepository.Boosts);
                var amount = GetActiveBoostsAmount();

                await _tabView.BoostTabAnimator.PlayBoostExpireAnimationAsync(storeBoostModel, boosts, amount, StopToken);

                if (IsControllerAlive)
                {
                    UpdateTableModel(_tabView.BoostsBalanceView);
                }
            }
        }

        /// <summary>
        /// Picks one accrual path in this order: freebie, then video ads, then a purchase only if
        /// IsEligibleBoost passes. A boost that fits none of them gets no animation. Only the
        /// purchase path asks for a store update.
        /// </summary>
        private async void OnBoostActivated(BoostModel boost)
        {
            if (IsControllerDead)
            {
                return;
            }

            // Waits for any product purchase in progress to finish, so the balance refresh and
            // animation happen after the purchase flow.
            await _purchaseCompleteTcs.Task;

            if (IsControllerDead)
            {
                return;
            }

            // The flags are read after the wait, and the matching Animate method clears each one,
            // so a single freebie or ad event affects only one activation.
            var isFreeBoost = _lastCollectedFreebieTile != null;
            var isVideoAdsBoost = _lastVideoAdsRewardReceivedEvent != null;
            var needToUpdate = false;
            using (_storeUpdateService.LockUpdate())
            {
                if (isFreeBoost)
                {
                    await AnimateFreeBoostAccrualAsync(boost);
                }
                else if (isVideoAdsBoost)
                {
                    await AnimateVideoAdsRewardAccrualAsync(boost);
                }
                else if (IsEligibleBoost(boost))
                {
                    needToUpdate = true;
                    await AnimatePurchasedBoostAccrualAsync(boost);
                }
            }

            // The update request runs after the using block, so the update lock has already been
            // released when it is made.
            if (IsControllerAlive && needToUpdate)
            {
                _storeUpdateService.RequestUpdate(StoreUpdatingReason.CashPurchaseMade);
            }
        }

        /// <summary>
        /// Shows a tooltip for the clicked balance item at the given placeholder. An invisible
        /// overlay is up only while the tooltip view is being created. On cancel or a dead
        /// controller, a result that did complete is disposed. The tooltip view is disposed once
        /// ShowingTask ends.
        /// </summary>
        private async void OnBoostBalanceItemClicked(StoreBoostModel model, ContainerNode placeholder)
        {
            OperationResult<IBoostsBalanceTooltipView> operationResult;
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                operationResult = await _storeViewFactory.CreateBoostsTooltipAsync(model, StopToken);
                if (operationResult.IsCancelled || IsControllerDead)
                {
                    operationResult.DisposeIfCompleted();
                    return;
                }
            }

            using (var tooltipView = operationResult.Result)
            {
                tooltipView.SetTooltipData(model, model.BoostTooltipData.ShowIcon);
                tooltipView.Show(placeholder);
                await tooltipView.ShowingTask;
            }
        }

        /// <summary>
        /// The Id is the boost type's integer value, so two boosts of the same type in different
        /// cities get the same Id.
        /// </summary>
        private static BoostsBalanceTableModel CreateBoostItemsTableModel(StoreBoostModel[] boosts)
        {
            // Passes the boost count with 1 to CalculateColumnsCeiling, and the same 1 is the
            // second argument of the table model below.
            var emptyCells = TableParameters.CalculateColumnsCeiling(boosts.Length, 1);
            var models = boosts.SelectArray(boostModel => new BoostViewModel(boostModel) { Id = (int)boostModel.Type });
            return new BoostsBalanceTableModel(emptyCells, 1, models);
        }

        /// <summary>
        /// Runs when a freebie tile's reward is collected. Under the update lock and a spinner
        /// overlay, it refreshes the balance, plays the collect animation from the tile, then
        /// claims the reward. If the controller dies after the refresh, it returns before claiming.
        /// </summary>
        private async void CollectFreebieReward(CollectFreebieRewardEvent collectFreebieEvent)
        {
            var freebieModel = collectFreebieEvent.CollectFreebieModel;
            var reward = freebieModel.Reward;
            using (_storeUpdateService.LockUpdate())
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    using (var childContext = ViewContext.CreateChild())
                    {
                        await CheckUpdateBalanceAsync(childContext);

                        if (IsControllerDead)
                        {
                            return;
                        }

                        await _tabView.BoostTabAnimator.PlayFreebieCollectAnimationAsync(
                            collectFreebieEvent.FreebieTileModel.TileAsset,
                            collectFreebieEvent.FreebieTileView,
                            reward,
                            childContext,
                            StopToken);

                        // Looks the reward up again by its id and claims the records that List
                        // returns.
                        var rewards = _rewardsManager.List(new long[] { reward.Id }).ToList();
                        _rewardsManager.ClaimRewards(rewards);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as CollectFreebieReward but shows no spinner and claims the
        /// event's reward object directly instead of looking it up by id.
        /// </summary>
        private async void CollectVideoAdsReward(
            VideoAdsRewardReceivedEvent videoAdsRewardReceivedEvent)
        {
            var reward = videoAdsRewardReceivedEvent.VideoAdsReward.Reward;
            using (_storeUpdateService.LockUpdate())
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    await CheckUpdateBalanceAsync(childContext);

                    if (IsControllerDead)
                    {
                        return;
                    }

                    await _tabView.BoostTabAnimator.PlayVideoAdsRewardingAnimationAsync(
                        reward,
                        childContext,
                        StopToken);

                    _rewardsManager.ClaimRewards(new[] { reward });
                }
            }
        }

        /// <summary>
        /// Creates the balance tile, wires it up, then builds the tiles table. It returns false on
        /// cancellation, on a dead controller, or when no tile views were produced, and disposes
        /// the balance tile it created.
        /// </summary>
        private async Task<bool> CreateViewsAsync()
        {
            var balanceResult = await _storeViewFactory.CreateBoostsBalanceTileAsync(StopToken);
            if (balanceResult.IsCancelled || IsControllerDead)
            {
                balanceResult.DisposeIfCompleted();
                return false;
            }

            _balanceTileView = balanceResult.Result;

            InitializeBoosts(_balanceTileView);

            await CreateTilesTableAsync();

            // By this point InitializeBoosts has already subscribed to the tile and created the
            // countdown holder; OnStop's null checks clean those up even on this failure path.
            if (IsControllerDead || TileViews.IsNullOrEmpty())
            {
                _balanceTileView.DisposeIfNotNull();
                return false;
            }

            _tabView.Initialize(TileViews, _balanceTileView);

            // The tab view is handed to the popup only once both the tiles and the balance tile
            // are in it.
            StorePopupView.TabView = _tabView;

            DispatchDivingEvent(new TilesTableCreatedEvent());

            return true;
        }

        /// <summary>
        /// Starts a TilesLineController child with the tab's tiles line model, the shared TileViews
        /// and the tab view, and completes when that controller has started.
        /// </summary>
        private Task CreateTilesTableAsync()
        {
            var parameters =
                new TilesLineController.Parameters(StoreTabModel.TilesLine, TileViews, _tabView);

            return _createControllerCommand.CreateAndAddController<TilesLineController, TilesLineController.Parameters>(this, parameters)
                .ControllerStarted;
        }

        /// <summary>
        /// Wires the balance tile: item clicks open tooltips, the title shows the active boost
        /// count, and a countdown holder runs on the tile's frame pulse.
        /// </summary>
        private void InitializeBoosts(IBoostsBalanceTileView balanceView)
        {
            balanceView.TableComponent.BoostBalanceItemClicked += OnBoostBalanceItemClicked;
            balanceView.TitleComponent.SetTitleState(GetActiveBoostsAmount());

            _boostsCountdownHolder = _boostsCountdownHolderFactory.Invoke(
                balanceView.Content.GetFramePulse(),
                balanceView.TableComponent);
            _boostsCountdownHolder.Expired += OnBoostExpired;

            // This must follow the holder's creation, because UpdateTableModel gives the holder
            // its first list of active boosts, and its timer walks that list on every tick.
            UpdateTableModel(balanceView);
        }

        /// <summary>
        /// Refreshes the balance and then looks for a boost with the same type and city. If a tile
        /// purchase event is stored, it plays particles from that tile before the balance enroll;
        /// otherwise it plays the enroll alone. If no matching boost is found, it redraws the table
        /// and reports error 100708.
        /// </summary>
        private async Task AnimatePurchasedBoostAccrualAsync(BoostModel boost)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                _storeAnalytics.SendStoreBalanceIsUpdatingOnPaymentComplete(StoreTab.Boosts);

                using (var childContext = ViewContext.CreateChild())
                {
                    await CheckUpdateBalanceAsync(childContext);
                }

                if (IsControllerDead)
                {
                    return;
                }

                var newBoost = _storeBalanceRepository.Boosts.FirstOrDefault(b =>
                    b.Type == boost.Type && b.CityId == boost.CityId);
                
                if (newBoost != null)
                {
                    var newBalanceItemsTableModel = CreateBoostItemsTableModel(_storeBalanceRepository.Boosts);
                    var activeBoostsAmount = GetActiveBoostsAmount();

                    if (_lastPurchaseCompletedEvent != null)
                    {
                        OperationResult<UiControl> itemResult = await _storeViewFactory.CreateParticleItemAsync(StopToken);
                        // StopToken is checked here instead of IsControllerDead; a cancelled or
                        // stopped result is disposed if it had completed.
                        if (StopToken.IsCancellationRequested || itemResult.IsCancelled)
                        {
                            itemResult.DisposeIfCompleted();
                            return;
                        }
                        
                        var tileView = _lastPurchaseCompletedEvent.TileView;
                        var componentId = _lastPurchaseCompletedEvent.PurchaseComponentId;
                        // Cleared before the animation, so a later activation with no new tile
                        // purchase takes the plain enroll path.
                        _lastPurchaseCompletedEvent = null;

                        await _tabView.BoostTabAnimator.PlayParticlesOnTileAndEnrollOnBalanceAnimationsAsync(
                            newBoost,
                            newBalanceItemsTableModel,
                            activeBoostsAmount,
                            tileView,
                            componentId,
                            itemResult.Result,
                            StopToken);
                    }
                    else
                    {
                        await _tabView.BoostTabAnimator.PlayEnrollOnBalanceAnimationsAsync(
                            newBoost,
                            newBalanceItemsTableModel,
                            activeBoostsAmount,
                            StopToken);
                    }

                    if (IsControllerAlive)
                    {
                        UpdateTableModel(_tabView.BoostsBalanceView);
                    }
                }
                else
                {
                    UpdateTableModel(_tabView.BoostsBalanceView);
                    _errorHandler.Handle(new ReportableError(100708, "Store hasn't gotten bought boost"));
                }
            }
        }

        private async Task AnimateFreeBoostAccrualAsync(BoostModel boost)
        {
            // Cleared before the transient check, so the freebie flag never carries over to the
            // next activation. Transient boosts get no balance animation.
            _lastCollectedFreebieTile = null;
            if (boost.Transient)
            {
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var success = await PlayBoostAccrualAnimationOnBalanceTileAsync(boost);
                if (IsControllerAlive && success)
                {
                    UpdateTableModel(_tabView.BoostsBalanceView);
                }
            }
        }

        private async Task AnimateVideoAdsRewardAccrualAsync(BoostModel boost)
        {
            // Cleared before the transient check for the same reason as the freebie flag, so one
            // ad reward marks only one activation.
            _lastVideoAdsRewardReceivedEvent = null;
            if (boost.Transient)
            {
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var success = await PlayBoostAccrualAnimationOnBalanceTileAsync(boost);
                if (IsControllerAlive && success)
                {
                    UpdateTableModel(_tabView.BoostsBalanceView);
                }
            }
        }

        /// <summary>
        /// Does not refresh the balance. It reads the repository as it is, because the collect
        /// handlers refreshed it earlier, and returns whether a boost with the same type and city
        /// was found.
        /// </summary>
        private async Task<bool> PlayBoostAccrualAnimationOnBalanceTileAsync(BoostModel boost)
        {
            var newBoost = _storeBalanceRepository.Boosts.FirstOrDefault(b =>
                b.Type == boost.Type && b.CityId == boost.CityId);

            if (newBoost != null)
            {
                var newBalanceItemsTableModel = CreateBoostItemsTableModel(_storeBalanceRepository.Boosts);
                var activeBoostsAmount = GetActiveBoostsAmount();

                await _tabView.BoostTabAnimator.PlayEnrollOnBalanceAnimationsAsync(
                    newBoost, newBalanceItemsTableModel, activeBoostsAmount, StopToken);
            }

            return newBoost != null;
        }

        /// <summary>
        /// A transient boost is never eligible. A boost whose type, city and original expiration
        /// timestamp already appear in the balance is not eligible either, so its activation is not
        /// animated again as a new purchase.
        /// </summary>
        private bool IsEligibleBoost(BoostModel boost)
        {
            if (boost.Transient)
            {
                return false;
            }

            return !_storeBalanceRepository.Boosts.Any(b => b.Type == boost.Type
                                                         && b.CityId == boost.CityId
                                                         && b.OriginExpirationTimestamp == boost.OriginExpirationTimestamp);
        }

        /// <summary>
        /// Every animation path calls this before reading _storeBalanceRepository. It runs the
        /// collect command in a child view context and stops with StopToken.
        /// </summary>
        private Task CheckUpdateBalanceAsync(IViewContext childContext)
        {
            return _collectStoreBalanceCommand.ExecuteAsync(childContext, StopToken);
        }

        /// <summary>
        /// The table shows every boost in the balance, but the countdown holder gets only the
        /// active ones; the holder keeps its own copy of that list.
        /// </summary>
        private void UpdateTableModel(IBoostsBalanceTileView balanceView)
        {
            var table = CreateBoostItemsTableModel(_storeBalanceRepository.Boosts);
            balanceView.TableComponent.SetBoostItemsTableModel(table);
            _boostsCountdownHolder.SetBoosts(_storeBalanceRepository.Boosts.Where(m => m.IsActive).ToList());
        }

        /// <summary>
        /// This count appears in the balance title and is passed to each enroll and expire
        /// animation.
        /// </summary>
        private int GetActiveBoostsAmount()
        {
            return _storeBalanceRepository.Boosts.Count(b => b.IsActive);
        }
    }
}
