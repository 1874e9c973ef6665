/*
 * Runs the pre-round side widget on top of the badge and mode widget base. It builds the widget
 * view and a separate mode-selection view placed over the card selection rack. When the mode index
 * rises, it flies an item from that view into the widget. It wires the buy button to a server
 * request that triggers the boost feature, and it loops a teaser while no boost is active. The
 * teaser loop and the current flight each use their own cancellation source linked to StopToken
 * and replaced on each new run. Handlers are attached in OnBadgeAdded and detached in
 * OnBadgeRemoving.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.Bff.Badges;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Service;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;
using BB.Controllers;
using BB.Features.Boosts.Models;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget
{
    internal class WomenSoccerPreRoundSideWidgetController : MultipleStatesBffModeWidgetControllerBase<IWomenSoccerPreRoundSideWidgetView>
    {
        private readonly IWomenSoccerViewsFactory _viewsFactory;
        private readonly IBingoRoomBoostHolder _boostHolder;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IWomenSoccerCommunicationService _womenSoccerCommunicationService;
        private readonly IFeaturedTriggeringSystem _featureTriggeringSystem;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IItemFlyAnimator _itemFlyAnimator;
        /// <summary>
        /// Supplies the teaser's base timeout and whether tooltip teasers are enabled.
        /// </summary>
        private readonly WomenSoccerPreRoundTeaserModel _teaserModel;
        
        /// <summary>
        /// Makes teasers alternate: it is set after a tooltip teaser and cleared after a plain one.
        /// With tooltips enabled the loop runs tooltip, plain, tooltip, and so on; with them
        /// disabled every teaser is plain.
        /// </summary>
        private bool _teaserWasShown;
        /// <summary>
        /// Source for the running teaser loop; null before any loop starts and after
        /// StopShowTeaser.
        /// </summary>
        private CancellationTokenSource? _teaserTokenSource;
        private IWomenSoccerModeSelectionView? _modeSelectionView;
        /// <summary>
        /// Source for the flight started by the latest mode change; a newer change cancels it and
        /// replaces it.
        /// </summary>
        private CancellationTokenSource? _modeItemFlyAnimationTokenSource;

        public WomenSoccerPreRoundSideWidgetController(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBffModuleInfoProvider bffModuleInfoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy,
            IWomenSoccerViewsFactory viewsFactory,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
            IOverlayFactory overlayFactory,
            IWomenSoccerCommunicationService womenSoccerCommunicationService,
            IFeaturedTriggeringSystem featureTriggeringSystem,
            IShowErrorPopupCommand showErrorPopupCommand,
            IWomenSoccerInfoProvider womenSoccerInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IItemFlyAnimator itemFlyAnimator) : base(layout, bingoEventAggregator, cityPromosService, bffModuleInfoProvider, topRankAddingItemStrategy)
        {
            _viewsFactory = viewsFactory;
            // The holder is made for the women's football boost only and is disposed in OnDispose.
            _boostHolder = boostHolderFactory(BoostType.WomensFootballBoost);
            _overlayFactory = overlayFactory;
            _womenSoccerCommunicationService = womenSoccerCommunicationService;
            _featureTriggeringSystem = featureTriggeringSystem;
            _showErrorPopupCommand = showErrorPopupCommand;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _itemFlyAnimator = itemFlyAnimator;
            _teaserModel = womenSoccerInfoProvider.TeaserModel;
        }
        
        #region Implementation of MultipleStatesBffModeWidgetBase<out IWomenSoccerPreRoundSideWidgetView>

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        protected override async Task<OperationResult<IWomenSoccerPreRoundSideWidgetView>> CreateBadgeViewAsync()
        {
            // Builds the widget view first and then the mode-selection view. If the controller
            // dies while the second step awaits, the widget view is disposed and a fresh result is
            // returned in its place, so no view of a dead controller is handed on.
            var createPreRoundSideWidgetViewOperation = await _viewsFactory.CreatePreRoundSideWidgetViewAsync(StopToken);
            if (createPreRoundSideWidgetViewOperation.IsCancelled)
            {
                return createPreRoundSideWidgetViewOperation;
            }
            
            // A failed creation leaves _modeSelectionView null, which turns off the flight in
            // OnModeChanged.
            await AddModeSelectionViewAsync();
            if (IsControllerDead)
            {
                createPreRoundSideWidgetViewOperation.Result.Dispose();
                return new OperationResult<IWomenSoccerPreRoundSideWidgetView>();
            }
            return createPreRoundSideWidgetViewOperation;
        }

        protected override void OnDispose()
        {
            _boostHolder.Dispose();
            // The mode-selection view sits in the room layout rather than under the widget, so it
            // has to be removed here explicitly.
            RemoveModeSelectionView();
            base.OnDispose();
        }

        protected override async void OnModeChanged(int oldModeIndex, int newModeIndex, bool isNewModeLocked)
        {
            // Any flight from an earlier change is stopped first, so only the latest change
            // animates.
            CancelModeItemFlyAnimation();

            
            // Locked modes are shown directly, with no transition and no flight.
            if (isNewModeLocked)
            {
                View.SetMode(newModeIndex, true);
                return;
            }

            
            // Only a rise in index with a mode-selection view present starts a flight. For
            // example, 1 to 2 flies an item, while 2 to 1 or a missing view goes straight to the
            // "mode_2_1" transition.
            if (newModeIndex > oldModeIndex && _modeSelectionView != null)
            {
                //Animate given mode change
                var flyTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
                // Kept in the field so that a later change or OnBadgeRemoving can cancel it;
                // because it is linked to StopToken, stopping the controller also ends the flight.
                _modeItemFlyAnimationTokenSource = flyTokenSource;
                var stopTaskToken = flyTokenSource.Token;
                // The widget's mode state is not set here. It changes when the fly item raises
                // ChangeModeRequired during the flight.
                await ShowModeItemFlyAnimationAsync(oldModeIndex, newModeIndex, stopTaskToken);
                // Disposes this run's token source once it finishes; if a newer change already
                // replaced the field, this source was disposed then and the newer one is kept.
                if (_modeItemFlyAnimationTokenSource == flyTokenSource)
                {
                    CancelModeItemFlyAnimation();
                }
            }
            else
            {
                View.SetModeWithTransitionAnimation(oldModeIndex, newModeIndex);
            }
        }

        protected override void OnModeInit(int modeIndex, bool isNewModeLocked)
        {
            // The first mode is shown without any transition, whether it is locked or not.
            View.SetMode(modeIndex, isNewModeLocked);
        }

        protected override void OnBadgeAdded()
        {
            base.OnBadgeAdded();

            // Attached only once the badge exists, and undone in the same set in OnBadgeRemoving.
            View.BuyButtonClicked += OnBuyButtonClicked;
            _boostHolder.SetBoostTimerView(View);
            _boostHolder.Activated += OnBoostActivated;
            _boostHolder.Expired += OnBoostExpired;

            // The teaser loop runs only while no boost is active; OnBoostActivated stops it and
            // OnBoostExpired restarts it.
            if (!_boostHolder.IsActive)
            {
                // The loop task is not awaited, so AvoidUnobserved is attached to it.
                StartShowTeaserAsync().AvoidUnobserved();
            }
        }

        protected override void OnBadgeRemoving()
        {
            // Only cancels. The source stays in the field until the awaiting OnModeChanged clears
            // it or the next change replaces it.
            _modeItemFlyAnimationTokenSource?.Cancel();
            
            View.BuyButtonClicked -= OnBuyButtonClicked;
            _boostHolder.Activated -= OnBoostActivated;
            _boostHolder.Expired -= OnBoostExpired;
            _boostHolder.ClearBoostTimerView();
            
            // With an active boost, OnBoostActivated has already stopped the loop, so only the
            // inactive case needs stopping.
            if (!_boostHolder.IsActive)
            {
                StopShowTeaser();
            }
            
            base.OnBadgeRemoving();
        }

        #endregion
        
        private void OnBoostActivated()
        {
            // The teaser is hidden directly because cancelling the loop does not reset the teaser
            // state.
            View.HideTeaser();
            StopShowTeaser();
        }
        
        private void OnBoostExpired()
        {
            // Starts a new loop, whose linked source replaces _teaserTokenSource.
            StartShowTeaserAsync().AvoidUnobserved();
        }
        
        private async void OnBuyButtonClicked()
        {
            // The child context scopes the request and any feature UI it triggers. The spinner is
            // shown on the parent context, and both are disposed when the method ends, after the
            // feature trigger or error popup completes.
            using var childViewContext = ViewContext.CreateChild();

            using var spinner = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay);
            
            var buyBoostFeatureOperation =
                await _womenSoccerCommunicationService.GetBuyBoostFeatureAsync(childViewContext, StopToken);
            // The controller may have died during the request; in that case nothing more is shown.
            if (IsControllerDead)
            {
                return;
            }

            // Any outcome other than completed leads to the error popup.
            if (buyBoostFeatureOperation.IsCompleted)
            {
                var boostFeature = buyBoostFeatureOperation.Result;
                await _featureTriggeringSystem.TriggerAsync(new[] { boostFeature }, this, childViewContext);
            }
            else
            {
                await ShowErrorPopupAsync(childViewContext);
            }
        }

        private async Task AddModeSelectionViewAsync()
        {
            // Uses StopToken only. A failed result leaves the field null and is not reported
            // anywhere else.
            var modeSelectionViewCreateOperation = await _viewsFactory.CreateModeSelectionViewAsync(StopToken);
            if (modeSelectionViewCreateOperation.IsCompleted)
            {
                _modeSelectionView = modeSelectionViewCreateOperation.Result;
                // Placed over the card selection rack in the purchase bundles view, outside the
                // widget's own hierarchy.
                _bingoRoomLayoutView
                    .GetPurchaseBundlesView()
                    .GetOverCardSelectionRackPlaceholder()
                    .AddChild(_modeSelectionView);
            }
        }

        private void RemoveModeSelectionView()
        {
            if (_modeSelectionView != null)
            {
                // The view is detached with ReleaseChildren and the field is cleared, so later
                // mode changes no longer fly items.
                _modeSelectionView.RemoveFromParent(ComponentRemoveMode.ReleaseChildren);
                _modeSelectionView = null;
            }
        }

        private async Task ShowModeItemFlyAnimationAsync(
            int oldModeIndex,
            int newModeIndex,
            CancellationToken token)
        {
            // The item is created for the new mode index, and the using below disposes it whenever
            // this method leaves.
            var createModeItemFlyViewOperation =
                await _viewsFactory.CreatePreRoundModeSelectionFlyItemViewAsync(newModeIndex, token);
            // Only cancellation is checked before Result is read.
            if (createModeItemFlyViewOperation.IsCancelled)
            {
                return;
            }

            using var modeFlyItemView = createModeItemFlyViewOperation.Result;
            // The start point comes from the mode-selection view and the end point from the
            // widget, both in world space; the duration is the fly item's "idle" state length.
            var startFlyWorldPosition = _modeSelectionView!.GetModeSelectionItemFlyStartWorldPosition();
            var endFlyWorldPosition = View.GetModeSelectionItemFlyTargetWorldPosition();
            var parameters = new ItemFlyAnimationParameters(
                startFlyWorldPosition,
                endFlyWorldPosition,
                modeFlyItemView.FlyItemDurationMs);

            // A local function, so it can be unsubscribed after the flight. It captures both
            // indices and plays the same transition as the path without a flight.
            void OnChangeModeRequired()
            {
                View.SetModeWithTransitionAnimation(oldModeIndex, newModeIndex);
            }

            modeFlyItemView.ChangeModeRequired += OnChangeModeRequired;
            // The item flies in OverRoomPlaceholder, so it can cross from the rack area to the
            // side widget.
            await _itemFlyAnimator.PlayFlyAnimationAsync(
                _bingoRoomLayoutView.OverRoomPlaceholder,
                modeFlyItemView,
                parameters,
                token);
            modeFlyItemView.ChangeModeRequired -= OnChangeModeRequired;
        }

        private async Task StartShowTeaserAsync()
        {
            // Each loop gets its own linked source. The loop checks its local token, so a later
            // call that replaces the field does not change which token this loop watches.
            var teaserTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _teaserTokenSource = teaserTokenSource;
            var teaserToken = teaserTokenSource.Token;
            while (!teaserToken.IsCancellationRequested)
            {
                // Each cycle waits the base timeout plus the length of the teaser animation just
                // started; for example, a 5000 ms timeout and a 1200 ms tooltip animation give a
                // 6200 ms wait.
                float timeout = _teaserModel.TeaserTimeoutDurationMs;
                if (_teaserModel.IsTooltipEnabled && !_teaserWasShown)
                {
                    View.ShowTeaser(withTooltip: true);
                    _teaserWasShown = true;
                    timeout += View.GetTeaserAnimationDuration(true);
                }
                else
                {
                    View.ShowTeaser(withTooltip: false);
                    _teaserWasShown = false;
                    timeout += View.GetTeaserAnimationDuration(false);
                }

                // The wait is driven by the view content's frame pulse and the teaser token, and
                // the loop condition is checked again after each wait.
                await MonosyneTimer.WaitSafeAsync(
                    timeout,
                    View.Content.GetFramePulse(),
                    teaserToken);
            }
        }

        private void StopShowTeaser()
        {
            if (_teaserTokenSource != null)
            {
                // Cancels before disposing so the waiting loop sees the cancellation; clearing the
                // field makes a repeated call do nothing.
                _teaserTokenSource.Cancel();
                _teaserTokenSource.Dispose();
                _teaserTokenSource = null;
            }
        }

        private Task ShowErrorPopupAsync(IViewContext context)
        {
            // Shows the error popup with its close, support and info buttons hidden and a fixed
            // message, under StopToken.
            return _showErrorPopupCommand.ExecuteAsync(35031, context, StopToken,
                action: popup =>
                {
                    popup.CloseButtonHidden = true;
                    popup.SupportButtonHidden = true;
                    popup.InfoButtonHidden = true;
                    popup.Text =
                        "An error has occurred and we are working to resolve the issue as soon as possible! We apologize for the inconvenience. Please try again later!";
                });
        }

        private void CancelModeItemFlyAnimation()
        {
            // Does nothing when no source is stored. Otherwise it cancels, disposes and clears the
            // source, so an awaiting OnModeChanged sees a changed field and skips its own cleanup.
            _modeItemFlyAnimationTokenSource?.Cancel();
            _modeItemFlyAnimationTokenSource?.Dispose();
            _modeItemFlyAnimationTokenSource = null;
        }
    }
}
