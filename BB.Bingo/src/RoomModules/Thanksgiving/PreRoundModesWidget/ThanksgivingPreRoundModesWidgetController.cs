/*
 * Drives the Thanksgiving pre-round modes badge. It creates the view, maps the base controller's
 * mode changes onto view states, lets the player buy a progress boost, and loops a teaser
 * animation while that boost is inactive. OnBadgeAdded wires the buy button and the Progress boost
 * holder to the view, and OnBadgeRemoving undoes the same wiring, so the two must stay in step.
 * The holder's Activated and Expired events stop and restart the teaser loop, which runs on
 * _teaserTokenSource linked to StopToken. The controller owns the boost holder and disposes it in
 * OnDispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Bff.Badges;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Service;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget.Views;
using BB.Controllers;
using BB.Features.Boosts.Models;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget
{
    internal class ThanksgivingPreRoundModesWidgetController : MultipleStatesBffModeWidgetControllerBase<IThanksgivingPreRoundModesWidgetView>
    {
        private readonly IThanksgivingViewsFactory _viewFactory;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IThanksgivingCommunicationService _thanksgivingCommunicationService;

        /// <summary>
        /// Holder for the Progress boost, built by the factory in the constructor; whether it is
        /// active decides if the teaser loop runs.
        /// </summary>
        private readonly IBingoRoomBoostHolder _progressBoostHolder;
        /// <summary>
        /// Teaser timing and tooltip switch, read once at construction from the round model.
        /// </summary>
        private readonly ThanksgivingPreRoundTeaserModel _teaserModel;

        /// <summary>
        /// Whether the last teaser cycle used the tooltip variant. It is not reset when the loop
        /// stops, so after a restart the alternation picks up where it left off.
        /// </summary>
        private bool _teaserWasShown;
        /// <summary>
        /// Token source of the running teaser loop; null when no loop runs, which StopShowTeaser
        /// relies on.
        /// </summary>
        private CancellationTokenSource _teaserTokenSource;

        public ThanksgivingPreRoundModesWidgetController(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IThanksgivingViewsFactory viewFactory,
            IBingoRoomPromosService cityPromosService,
            IShowErrorPopupCommand showErrorPopupCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IOverlayFactory overlayFactory,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
            ITopRankAddingItemStrategy topRankAddingItemStrategy,
            IThanksgivingInfoProvider thanksgivingInfoProvider,
            IThanksgivingCommunicationService thanksgivingCommunicationService
            ) : base(layout, bingoEventAggregator, cityPromosService, bffModuleInfoProvider, topRankAddingItemStrategy)
        {
            _viewFactory = viewFactory;
            _showErrorPopupCommand = showErrorPopupCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _overlayFactory = overlayFactory;
            _thanksgivingCommunicationService = thanksgivingCommunicationService;

            // This controller owns the holder and disposes it in OnDispose.
            _progressBoostHolder = boostHolderFactory(BoostType.Progress);
            _teaserModel = thanksgivingInfoProvider.RoundModel.TeaserModel;
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        protected override Task<OperationResult<IThanksgivingPreRoundModesWidgetView>> CreateBadgeViewAsync()
        {
            return _viewFactory.CreatePreRoundModesWidgetViewAsync(StopToken);
        }

        /// <summary>
        /// A locked target mode jumps straight to its locked state. An unlocked one plays the
        /// old-to-new transition state instead, e.g. 1 to 3 plays "mode_1_3".
        /// </summary>
        protected override void OnModeChanged(int oldModeIndex, int newModeIndex, bool isNewModeLocked)
        {
            if (isNewModeLocked)
            {
                View.SetMode(newModeIndex, locked: true);
            }
            else
            {
                View.SetModeWithTransitionAnimation(oldModeIndex, newModeIndex);
            }
        }

        protected override void OnModeInit(int modeIndex, bool isNewModeLocked)
        {
            View.SetMode(modeIndex, isNewModeLocked);
        }

        /// <summary>
        /// Runs after the base adds the badge, so View exists here. The view is handed to the boost
        /// holder as its timer display. The teaser starts only when no boost is active, since
        /// activation hides it.
        /// </summary>
        protected override void OnBadgeAdded()
        {
            base.OnBadgeAdded();
            View.BuyButtonClicked += OnBuyButtonClicked;
            _progressBoostHolder.SetBoostTimerView(View);
            _progressBoostHolder.Activated += OnBoostActivated;
            _progressBoostHolder.Expired += OnBoostExpired;

            if (!_progressBoostHolder.IsActive)
            {
                StartShowTeaser();
            }
        }

        /// <summary>
        /// Undoes each step of OnBadgeAdded before the base removes the badge, so no handler or
        /// timer reference outlives the view. A teaser loop can only be running while the boost is
        /// inactive, hence the same check.
        /// </summary>
        protected override void OnBadgeRemoving()
        {
            View.BuyButtonClicked -= OnBuyButtonClicked;
            _progressBoostHolder.Activated -= OnBoostActivated;
            _progressBoostHolder.Expired -= OnBoostExpired;
            _progressBoostHolder.ClearBoostTimerView();

            if (!_progressBoostHolder.IsActive)
            {
                StopShowTeaser();
            }
            base.OnBadgeRemoving();
        }

        protected override void OnDispose()
        {
            _progressBoostHolder.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// The spinner overlay stays up for the whole using block, including the feature trigger or
        /// the error popup. The child view context is disposed when the block exits. A request that
        /// does not complete shows the error popup instead of triggering anything.
        /// </summary>
        private async void OnBuyButtonClicked()
        {
            using (var childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                var choice = await _thanksgivingCommunicationService.GetBuyBoostFeatureAsync(childViewContext, StopToken);
                // The controller may have been torn down while the request was pending; in that
                // case nothing else runs.
                if (IsControllerDead)
                {
                    return;
                }

                if (choice.IsCompleted)
                {
                    var featureModel = choice.Result;
                    // Passes the single received feature model to the featured system, with this
                    // controller as the source.
                    await _featuredTriggeringSystem.TriggerAsync(new[] { featureModel }, this, childViewContext);
                }
                else
                {
                    await ShowErrorPopupAsync(childViewContext);
                }
            }
        }

        /// <summary>
        /// Hides the teaser at once and ends the loop, so no later cycle shows it again while the
        /// boost runs.
        /// </summary>
        private void OnBoostActivated()
        {
            View.HideTeaser();
            StopShowTeaser();
        }

        private void OnBoostExpired()
        {
            StartShowTeaser();
        }

        /// <summary>
        /// Shows the custom error code with a fixed message and hides the popup's close, support
        /// and info buttons.
        /// </summary>
        private Task ShowErrorPopupAsync(IViewContext context)
        {
            return _showErrorPopupCommand.ExecuteAsync(
                AppErrorCode.OutsideErrors_CustomErrorCode,
                context,
                StopToken,
                "",
                (p) =>
                {
                    p.CloseButtonHidden = true;
                    p.SupportButtonHidden = true;
                    p.InfoButtonHidden = true;
                    p.Text = "An error has occurred and we are working to resolve the issue as soon as possible! We apologize for the inconvenience. Please try again later!";
                }
            );
        }

        /// <summary>
        /// Each cycle shows one teaser variant, then waits the configured timeout plus that
        /// variant's animation length. With the tooltip enabled the variants alternate: with,
        /// without, with, and so on. With it disabled, only the plain variant plays. Example: a
        /// 3000 timeout and a 500 tooltip animation give a wait of 3500 before the next cycle.
        /// Linking to StopToken also ends the loop when the controller stops.
        /// </summary>
        private async void StartShowTeaser()
        {
            _teaserTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            var token = _teaserTokenSource.Token;

            while (!token.IsCancellationRequested)
            {
                float delayTime = _teaserModel.TeaserTimeoutDurationMs;

                if (_teaserModel.IsTooltipEnabled && !_teaserWasShown)
                {
                    View.ShowTeaser(true);
                    _teaserWasShown = true;

                    delayTime += View.GetTeaserAnimationDuration(true);
                }
                else
                {
                    View.ShowTeaser(false);
                    _teaserWasShown = false;

                    delayTime += View.GetTeaserAnimationDuration(false);
                }

                // The loop keeps cycling until the token is cancelled by StopShowTeaser or by
                // StopToken.
                await MonosyneTimer.WaitSafeAsync(delayTime, View.Content.GetFramePulse(), token);
            }
        }

        /// <summary>
        /// Does nothing when no loop runs. Setting the field to null keeps a second call from
        /// touching a disposed source.
        /// </summary>
        private void StopShowTeaser()
        {
            if (_teaserTokenSource != null)
            {
                _teaserTokenSource.Cancel();
                _teaserTokenSource.Dispose();
                _teaserTokenSource = null;
            }
        }
    }
}
