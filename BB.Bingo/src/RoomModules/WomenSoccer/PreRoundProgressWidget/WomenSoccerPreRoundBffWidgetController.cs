/*
 * Runs the Bff pre-round widget. On start it builds the badge container, the over-card mode
 * selector and the enlarged tier popup in parallel, then wires the badge buttons and the room's
 * mode-switch event. The badge view also serves as the boost timer display. While no boost is
 * active, a cancellable loop keeps replaying a teaser on it; boost activation stops the loop and
 * expiry restarts it. The buy button fetches a feature from the communication service and triggers
 * it, or shows an error popup if the fetch does not complete.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Service;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget
{
    internal class WomenSoccerPreRoundBffWidgetController : ControllerBase
    {
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IWomenSoccerCommunicationService _womenSoccerCommunicationService;
        private readonly IFeaturedTriggeringSystem _featureTriggeringSystem;
        private readonly IBingoRoomBoostHolder _boostHolder;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomLayoutView _bingoRoomLayout;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private readonly WomenSoccerProgressModel _progressModel;
        private readonly WomenSoccerConfig _config;
        private readonly WomenSoccerPreRoundTeaserModel _teaserModel;
        private readonly int _currentTierIndex;
        /// <summary>
        /// Makes the teaser loop alternate between the highlighted tooltip teaser and the plain
        /// one; as a field it carries over when the loop is restarted.
        /// </summary>
        private bool _teaserWasShown;
        /// <summary>
        /// Built from StopToken in OnStart, cancelled by StopShowTeaser and disposed and nulled in
        /// OnStop.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _teaserTokenSource;

        /// <summary>
        /// Holds the last mode seen, so a mode switch can be told apart as a move forward or back.
        /// </summary>
        private int _currentModeIndex;
        private int _maxModeIndex;

        private IWomenSoccerPreRoundBffWidgetContainerView _bffWidgetContainerView;
        private IWomenSoccerPreRoundMaximizedWidgetView _maximizedWidgetView;
        private IWomenSoccerBffOverCardSelectionView _bffOverCardSelectionView;

        public WomenSoccerPreRoundBffWidgetController(
            IWomenSoccerInfoProvider womenSoccerInfoProvider,
            IWomenSoccerViewsFactory womenSoccerViewsFactory,
            IShowPopupCommand showPopupCommand,
            IShowErrorPopupCommand showErrorPopupCommand,
            IOverlayFactory overlayFactory,
            IWomenSoccerCommunicationService womenSoccerCommunicationService,
            IFeaturedTriggeringSystem featureTriggeringSystem,
            Func<Features.Boosts.Models.BoostType, IBingoRoomBoostHolder> boostHolderFactory,
            BingoEventAggregator bingoEventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomLayoutView bingoRoomLayout)
        {
            _progressModel = womenSoccerInfoProvider.ProgressModel;
            _config = womenSoccerInfoProvider.Config;
            _teaserModel = womenSoccerInfoProvider.TeaserModel;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _showPopupCommand = showPopupCommand;
            _showErrorPopupCommand = showErrorPopupCommand;
            _overlayFactory = overlayFactory;
            _womenSoccerCommunicationService = womenSoccerCommunicationService;
            _featureTriggeringSystem = featureTriggeringSystem;
            // The tier marked InProgress fixes which tier the enlarged popup shows; if none
            // matches, no enlarged popup is created.
            _currentTierIndex = _progressModel.Tiers.IndexOf(x => x.State == WomenSoccerTierState.InProgress);

            // The holder is created for one boost type and is released only in OnDispose, not in
            // OnStop.
            _boostHolder = boostHolderFactory(Features.Boosts.Models.BoostType.WomenSoccer3SymbolInterval);
            _bingoEventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomLayout = bingoRoomLayout;
        }

        public override bool HasFastInitialization => true;
        /// <summary>
        /// Each view counts as present only while its field is non-null; the Remove methods null
        /// these fields.
        /// </summary>
        private bool IsWidgetActive => _bffWidgetContainerView != null;
        private bool IsOverCardSelectionActive => _bffOverCardSelectionView != null;

        protected override void OnInitialize()
        {
            // The selector creation in OnStart passes _maxModeIndex to the factory, so it has to
            // be read here first.
            _maxModeIndex = _bffModuleInfoProvider.GetMaxModeIndex();
            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
        }

        protected override async void OnStart()
        {
            _teaserTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);

            // parallel view creation
            await Task.WhenAll(CreateBffWidgetViewAsync(), CreateBffOverCardSelectionViewAsync(), CreateMaximizedWidgetViewAsync());
            // All three creations have finished, but the controller may have stopped in the
            // meantime; in that case no wiring is done.
            if (IsControllerDead)
            {
                return;
            }

            // The badge buttons are wired only if the container creation was not cancelled.
            if (IsWidgetActive)
            {
                _bffWidgetContainerView.BadgeView.MinigameButtonClicked += OnWidgetClicked;
                _bffWidgetContainerView.BadgeView.BuyButtonClicked += OnBuyButtonClicked;
            }

            // This is subscribed whichever views exist; the handler checks the popup and the
            // selector itself.
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
        }

        protected override void OnStop()
        {
            // The teaser source is disposed and nulled before the views are removed, so the
            // StopShowTeaser call that RemoveBffWidgetView may reach relies on its
            // null-conditional.
            _teaserTokenSource.Dispose();
            _teaserTokenSource = null;

            if (IsWidgetActive)
            {
                RemoveBffWidgetView();
            }
            RemoveMaximizedWidgetView();
            RemoveBffOverCardSelectionView();

            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
        }

        protected override void OnDispose()
        {
            _boostHolder.Dispose();
        }

        private void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            // The popup is absent when no tier is InProgress, hence the null-conditional.
            _maximizedWidgetView?.SetMode(modeIndex);

            if (IsOverCardSelectionActive)
            {
                // Example: going from mode 2 to mode 1 plays mode_1_back. Going from 1 to 2 plays
                // mode_2, and re-selecting the same index also takes the forward branch.
                if (_currentModeIndex > modeIndex)
                {
                    _bffOverCardSelectionView.ShowPreviousFlyItem(modeIndex);
                }
                else
                {
                    _bffOverCardSelectionView.ShowNextFlyItem(modeIndex);
                }
            }

            // This is updated after the comparison so the next switch compares against this mode.
            _currentModeIndex = modeIndex;
        }

        private async Task CreateBffWidgetViewAsync()
        {
            var result = await _womenSoccerViewsFactory.CreatePreRoundBffWidgetContainerViewAsync(StopToken);
            // When creation is cancelled or the controller has died, the result is dropped and
            // disposed if its creation completed.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _bffWidgetContainerView = result.Result;
            Canvas.AddChild(_bffWidgetContainerView);

            // Once the badge view is the boost timer view, boost activation and expiry drive the
            // teaser loop.
            _boostHolder.SetBoostTimerView(_bffWidgetContainerView.BadgeView);
            _boostHolder.Activated += OnBoostActivated;
            _boostHolder.Expired += OnBoostExpired;

            // The loop reads _bffWidgetContainerView's badge view, so it can only start after that
            // field has been assigned above.
            if (!_boostHolder.IsActive)
            {
                StartShowTeaserAsync().AvoidUnobserved();
            }
        }

        private void RemoveBffWidgetView()
        {
            // Button handlers are detached before the view is destroyed.
            _bffWidgetContainerView.BadgeView.MinigameButtonClicked -= OnWidgetClicked;
            _bffWidgetContainerView.BadgeView.BuyButtonClicked -= OnBuyButtonClicked;

            Canvas.RemoveChild(_bffWidgetContainerView, ComponentRemoveMode.DisposeAndDestroy);
            _bffWidgetContainerView = null;

            _boostHolder.Activated -= OnBoostActivated;
            _boostHolder.Expired -= OnBoostExpired;
            _boostHolder.ClearBoostTimerView();

            // While a boost is active, OnBoostActivated has already cancelled the loop, so only
            // the idle case needs stopping here.
            if (!_boostHolder.IsActive)
            {
                StopShowTeaser();
            }
        }

        private async Task CreateMaximizedWidgetViewAsync()
        {
            // Without an InProgress tier no popup is built, and OnWidgetClicked then ignores
            // clicks.
            if (_currentTierIndex < 0)
            {
                return;
            }

            var tierProgressModel = _progressModel.Tiers[_currentTierIndex];
            var result = await _womenSoccerViewsFactory.CreatePreRoundMaximizedWidgetViewAsync(tierProgressModel, _config, StopToken);
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _maximizedWidgetView = result.Result;
        }

        private void RemoveMaximizedWidgetView()
        {
            _maximizedWidgetView.DisposeIfNotNull();
            _maximizedWidgetView = null;
        }

        private async Task CreateBffOverCardSelectionViewAsync()
        {
            var result = await _womenSoccerViewsFactory.CreateBffOverCardSelectionViewAsync(_maxModeIndex, StopToken);
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _bffOverCardSelectionView = result.Result;
            // The factory can return no view, and then nothing is placed.
            if (!IsOverCardSelectionActive)
            {
                return;
            }

            // The selector always goes into the first over-card rack placeholder of the purchase
            // bundles view.
            _bingoRoomLayout.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0).AddChild(_bffOverCardSelectionView);
        }

        private void RemoveBffOverCardSelectionView()
        {
            _bffOverCardSelectionView.RemoveFromParentSafe(ComponentRemoveMode.DisposeAndDestroy);
            _bffOverCardSelectionView = null;
        }

        private void OnBoostActivated()
        {
            // The teaser shown at this moment is hidden at once, and then the loop is cancelled.
            _bffWidgetContainerView.BadgeView.HideTeaser();
            StopShowTeaser();
        }

        private void OnBoostExpired()
        {
            StartShowTeaserAsync().AvoidUnobserved();
        }

        private async void OnWidgetClicked()
        {
            if (_maximizedWidgetView == null)
            {
                return;
            }

            // The button stays disabled while the popup is open. It is re-enabled only if the
            // controller is still alive, because OnStop destroys the badge view.
            _bffWidgetContainerView.BadgeView.SetButtonEnabled(false);
            await _showPopupCommand.ShowPopupAsync(this, _maximizedWidgetView, new WomenSoccerPreRoundMaximizedWidgetPopupBehavior(_maximizedWidgetView, true));
            if (IsControllerAlive)
            {
                _bffWidgetContainerView.BadgeView.SetButtonEnabled(true);
            }
        }

        private async void OnBuyButtonClicked()
        {
            // The spinner is shown on the parent context while the request and what follows it run
            // in a child context. Leaving the usings removes the spinner and disposes the child,
            // including on the early return.
            using (var childViewContext = ViewContext.CreateChild())
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    var result = await _womenSoccerCommunicationService.GetBuyBoostFeatureAsync(childViewContext, StopToken);
                    if (IsControllerDead)
                    {
                        return;
                    }

                    if (result.IsCompleted)
                    {
                        // A completed result is triggered as a one-element feature list; any other
                        // outcome shows the error popup.
                        await _featureTriggeringSystem.TriggerAsync(new[] { result.Result }, this, childViewContext);
                    }
                    else
                    {
                        await ShowErrorPopupAsync(childViewContext);
                    }
                }
            }
        }

        private async Task StartShowTeaserAsync()
        {
            // The token is captured once, so this loop ends when that token is cancelled, for
            // example by StopShowTeaser.
            var teaserToken = _teaserTokenSource.Token;
            while (!teaserToken.IsCancellationRequested)
            {
                // The timeout is reread on each pass, so a changed model value applies to the next
                // wait.
                var timeoutMs = _teaserModel.TeaserTimeoutDurationMs;
                // With tooltips enabled the passes alternate: a highlighted tooltip teaser, then a
                // plain one that clears the flag, then a tooltip again. With tooltips disabled,
                // every pass is plain.
                if (_teaserModel.IsTooltipEnabled && !_teaserWasShown)
                {
                    // The highlight lasts only for the tooltip teaser; the using removes it when
                    // the show ends, even if it ends early.
                    using (RenderNodeUtils.HighlightNodes(_bingoRoomLayout.OverRoomPlaceholder, _bffWidgetContainerView.BadgeView.TooltipNode))
                    {
                        await _bffWidgetContainerView.BadgeView.ShowTeaserAsync(true, teaserToken);
                        _teaserWasShown = true;
                    }
                }
                else
                {
                    await _bffWidgetContainerView.BadgeView.ShowTeaserAsync(false, teaserToken);
                    _teaserWasShown = false;
                }

                // This check comes after the show, so a cancel during the teaser skips the wait.
                if (IsControllerDead || teaserToken.IsCancellationRequested)
                {
                    return;
                }

                // Waits timeoutMs on the badge view's frame pulse before the next pass; for
                // example, 30000 leaves a 30-second gap between teasers.
                await MonosyneTimer.WaitSafeAsync(timeoutMs, _bffWidgetContainerView.BadgeView.FramePulse, teaserToken);
            }
        }

        private void StopShowTeaser()
        {
            _teaserTokenSource?.Cancel();
        }

        private Task ShowErrorPopupAsync(IViewContext context)
        {
            // Shows the error popup with its close, support and info buttons hidden and a fixed
            // apology text.
            return _showErrorPopupCommand.ExecuteAsync(
                35031,
                context,
                StopToken,
                "",
                popup =>
                {
                    popup.CloseButtonHidden = true;
                    popup.SupportButtonHidden = true;
                    popup.InfoButtonHidden = true;
                    popup.Text = "An error has occurred and we are working to resolve the issue as soon as possible! We apologize for the inconvenience. Please try again later!";
                });
        }
    }
}
