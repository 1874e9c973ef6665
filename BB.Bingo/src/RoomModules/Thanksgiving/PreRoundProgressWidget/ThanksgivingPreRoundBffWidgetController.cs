/*
 * Runs the pre-round widget that offers a birds boost purchase, a minigame button that opens a
 * maximized progress popup, and a repeating teaser. On start it subscribes to card buying, loads
 * the widget view and the maximized popup in parallel, and then wires the button handlers and the
 * purchase-mode switch event; stop undoes each of these steps. The boost holder sends its timer to
 * whichever view is on screen. Its activation stops the teaser loop and its expiry restarts it.
 * That loop runs under a cancellation source linked to the controller's stop token. A card
 * purchase disables the widget whether it happens before or after the view exists.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Service;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts.Models;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget
{
    internal class ThanksgivingPreRoundBffWidgetController : ControllerBase
    {
        private readonly IThanksgivingViewsFactory             _thanksgivingViewsFactory;
        private readonly IShowPopupCommand                     _showPopupCommand;
        private readonly IShowErrorPopupCommand                _showErrorPopupCommand;
        private readonly IOverlayFactory                       _overlayFactory;
        private readonly IThanksgivingCommunicationService     _thanksgivingCommunicationService;
        private readonly IFeaturedTriggeringSystem             _featureTriggeringSystem;
        private readonly IBingoRoomBoostHolder                 _boostHolder;
        private readonly IBingoRoomLayoutView                  _bingoRoomLayout;
        private readonly IBffModuleInfoProvider                _bffModuleInfoProvider;
        private readonly ThanksgivingPreRoundTeaserModel       _teaserModel;
        private readonly ThanksgivingRoundModel                _roundModel;
        private readonly ThanksgivingConfig                    _config;
        private readonly BingoEventAggregator                  _bingoEventAggregator;
        /// <summary>
        /// Flips on each teaser pass, so the tooltip variant plays at most every other pass.
        /// </summary>
        private          bool                                  _teaserWasShown;
        /// <summary>
        /// Linked to StopToken, so the teaser loop ends when the controller stops as well as when
        /// StopShowTeaser cancels it; it is created anew in each OnStart.
        /// </summary>
        private          RepeatableLinkedCancellationTokenSource _teaserTokenSource;
        /// <summary>
        /// Compared with each new mode index to choose between the forward and backward fly
        /// animation.
        /// </summary>
        private          int                                   _currentModeIndex;
        private          int                                   _maxModeIndex;

        private IThanksgivingPreRoundBffWidgetView _bffWidgetView;
        /// <summary>
        /// Records a CardsBuying event that arrives before the widget view exists, so
        /// CreateBffWidgetViewAsync can still disable the view once it loads.
        /// </summary>
        private bool _cardsBought;

        private IThanksgivingPreRoundMaximizedPopupView _maximizedWidgetView;

        public ThanksgivingPreRoundBffWidgetController(IThanksgivingInfoProvider thanksgivingInfoProvider,
                                                       IThanksgivingViewsFactory thanksgivingViewsFactory, IShowPopupCommand showPopupCommand,
                                                       IShowErrorPopupCommand showErrorPopupCommand, IOverlayFactory overlayFactory,
                                                       IThanksgivingCommunicationService thanksgivingCommunicationService,
                                                       IFeaturedTriggeringSystem featureTriggeringSystem,
                                                       Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
                                                       IBingoRoomLayoutView bingoRoomLayout, IBffModuleInfoProvider bffModuleInfoProvider,
                                                       BingoEventAggregator bingoEventAggregator)
        {
            _teaserModel = thanksgivingInfoProvider.RoundModel.TeaserModel;
            _roundModel = thanksgivingInfoProvider.RoundModel;
            _thanksgivingViewsFactory = thanksgivingViewsFactory;
            _showPopupCommand = showPopupCommand;
            _showErrorPopupCommand = showErrorPopupCommand;
            _overlayFactory = overlayFactory;
            _thanksgivingCommunicationService = thanksgivingCommunicationService;
            _featureTriggeringSystem = featureTriggeringSystem;
            // Only the birds boost holder is used here; it is created once and released in
            // OnDispose, not in OnStop.
            _boostHolder = boostHolderFactory.Invoke(BoostType.BirdsBoost);
            _bingoRoomLayout = bingoRoomLayout;
            _config = thanksgivingInfoProvider.Config;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Null until CreateBffWidgetViewAsync succeeds, and null again after RemoveBffWidgetView.
        /// </summary>
        private bool IsWidgetActive => _bffWidgetView != null;

        protected override void OnInitialize()
        {
            // Read before OnStart because CreateBffWidgetViewAsync passes _maxModeIndex to the
            // view factory.
            _maxModeIndex = _bffModuleInfoProvider.GetMaxModeIndex();
            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
        }

        protected override async void OnStart()
        {
            // Subscribed before any await so that a purchase made while the views load still sets
            // _cardsBought.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            // Must exist before the views load, since CreateBffWidgetViewAsync may start the
            // teaser loop that reads its Token.
            _teaserTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);

            // Both views load at once; each creation method checks cancellation and controller
            // death on its own.
            await Task.WhenAll(CreateBffWidgetViewAsync(), CreateMaximizedWidgetViewAsync());

            // If the controller stopped during loading, OnStop has already run, and handlers
            // attached now would never be removed.
            if (IsControllerDead)
            {
                return;
            }

            // The widget is missing when its creation was cancelled, so the handlers go on only if
            // it loaded.
            if (IsWidgetActive)
            {
                _bffWidgetView.MinigameButtonClicked += OnWidgetClicked;
                _bffWidgetView.BuyButtonClicked      += OnBuyButtonClicked;
            }

            // Subscribed even without a widget, so _currentModeIndex keeps tracking the selected
            // mode.
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
        }


        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            _teaserTokenSource.Dispose();
            // Once this is null, StopShowTeaser, which RemoveBffWidgetView calls next, does
            // nothing because of its null-conditional.
            _teaserTokenSource = null;

            if (IsWidgetActive)
            {
                RemoveBffWidgetView();
            }

            // Runs unconditionally; it tolerates a popup that never loaded.
            RemoveMaximizedWidgetView();

            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
        }

        protected override void OnDispose()
        {
            _boostHolder.Dispose();
        }


        /// <summary>
        /// Creates the widget with a layout sized by _maxModeIndex, adds it to the canvas, applies
        /// any earlier card purchase, hands it to the boost holder as the timer view, and starts
        /// the teaser only when no boost is active.
        /// </summary>
        private async Task CreateBffWidgetViewAsync()
        {
            OperationResult<IThanksgivingPreRoundBffWidgetView> result = await _thanksgivingViewsFactory.
                CreatePreRoundBffWidgetViewAsync(_maxModeIndex, StopToken);

            // A view that finished loading after cancellation or the controller's death is
            // disposed rather than attached.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _bffWidgetView = result.Result;
            Canvas.AddChild(_bffWidgetView);

            if (_cardsBought)
            {
                _bffWidgetView.DisableWidget();
            }

            _boostHolder.SetBoostTimerView(_bffWidgetView);
            _boostHolder.Activated += OnBoostActivated;
            _boostHolder.Expired   += OnBoostExpired;

            // When a boost is already running, the teaser stays off until the holder raises
            // Expired.
            if (!_boostHolder.IsActive)
            {
                StartShowTeaserAsync().AvoidUnobserved();
            }
        }

        /// <summary>
        /// Undoes CreateBffWidgetViewAsync in reverse; the teaser is stopped here only if a boost
        /// is not already doing so.
        /// </summary>
        private void RemoveBffWidgetView()
        {
            _bffWidgetView.MinigameButtonClicked -= OnWidgetClicked;
            _bffWidgetView.BuyButtonClicked      -= OnBuyButtonClicked;
            Canvas.RemoveChild(_bffWidgetView);
            _bffWidgetView = null;

            _boostHolder.Activated -= OnBoostActivated;
            _boostHolder.Expired   -= OnBoostExpired;
            _boostHolder.ClearBoostTimerView();

            if (!_boostHolder.IsActive)
            {
                StopShowTeaser();
            }
        }

        /// <summary>
        /// The popup is built once up front and reused on every minigame click; its progress bar
        /// starts at the round model's current balanced progress.
        /// </summary>
        private async Task CreateMaximizedWidgetViewAsync()
        {
            OperationResult<IThanksgivingPreRoundMaximizedPopupView> result = await _thanksgivingViewsFactory.
                CreatePreRoundMaximizedPopupViewAsync(_roundModel, true, StopToken);

            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            _maximizedWidgetView = result.Result;
            _maximizedWidgetView.InitProgress(_roundModel.CurrentBalancedProgress, _roundModel.TierModel.Size);

            // The initial grand reward state is set without animation.
            UpdateMaximizedViewGrandRewardState(_roundModel.CurrentBalancedProgress, false);
        }

        private void RemoveMaximizedWidgetView()
        {
            _maximizedWidgetView.DisposeIfNotNull();
            _maximizedWidgetView = null;
        }


        /// <summary>
        /// Hides the teaser at once instead of waiting for the running pass to finish, then cancels
        /// the loop.
        /// </summary>
        private void OnBoostActivated()
        {
            _bffWidgetView.HideTeaser();
            StopShowTeaser();
        }

        private void OnBoostExpired()
        {
            StartShowTeaserAsync().AvoidUnobserved();
        }

        /// <summary>
        /// Disables the button while the popup is open so it cannot be shown twice. It moves the
        /// boost timer onto the popup's boost component and, after the popup closes, moves it back
        /// to the widget.
        /// </summary>
        private async void OnWidgetClicked()
        {
            _bffWidgetView.SetButtonEnabled(false);
            _boostHolder.ChangeBoostTimerView(_maximizedWidgetView.ContentView.BoostComponent);

            _maximizedWidgetView.ContentScrolled += OnMaximizedViewContentScrolled;
            await _showPopupCommand.ShowPopupAsync(this, _maximizedWidgetView, new ThanksgivingPreRoundMaximizedPopupBehavior(_maximizedWidgetView));

            // If the controller stopped while the popup was open, the widget may already be
            // removed, so nothing is restored.
            if (IsControllerAlive)
            {
                _boostHolder.ChangeBoostTimerView(_bffWidgetView);

                _maximizedWidgetView.ContentScrolled -= OnMaximizedViewContentScrolled;
                _bffWidgetView.SetButtonEnabled(true);
            }
        }

        private async void OnBuyButtonClicked()
        {
            // Both using scopes last until the method returns, so the spinner overlay stays up
            // through the feature trigger or the error popup.
            using var childViewContext = ViewContext.CreateChild();
            using var overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay);

            OperationResult<FeatureModel> resultCompletionCase = await _thanksgivingCommunicationService.
                GetBuyBoostFeatureAsync(childViewContext, StopToken);

            if (IsControllerDead)
            {
                return;
            }

            // A completed fetch triggers the returned feature; any other result that gets past the
            // death check shows the generic error popup.
            if (resultCompletionCase.IsCompleted)
            {
                var feature = resultCompletionCase.Result;
                await _featureTriggeringSystem.TriggerAsync(new FeatureModel[]{feature}, this, childViewContext);
                return;
            }

            await ShowErrorPopupAsync(childViewContext);
        }

        private void OnMaximizedViewContentScrolled(float hProgress, float vProgress)
        {
            UpdateMaximizedViewGrandRewardState(hProgress, true);
        }

        /// <summary>
        /// Chooses the animation direction from the previous index. For example, going from 2 to 1
        /// calls ShowPreviousFlyItem(1), and going from 1 to 3 calls ShowNextFlyItem(3). An equal
        /// index counts as next.
        /// </summary>
        private void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            if (IsWidgetActive)
            {
                if (_currentModeIndex > modeIndex)
                {
                    _bffWidgetView.ShowPreviousFlyItem(modeIndex);
                }
                else
                {
                    _bffWidgetView.ShowNextFlyItem(modeIndex);
                }
            }

            _currentModeIndex = modeIndex;
        }


        /// <summary>
        /// Loops until the teaser token is cancelled. Each pass plays the teaser once, then waits
        /// TeaserTimeoutDurationMs on the widget's frame pulse. The timeout is read at the start of
        /// the pass.
        /// </summary>
        private async Task StartShowTeaserAsync()
        {
            var teaserToken = _teaserTokenSource.Token;
            while (!teaserToken.IsCancellationRequested)
            {
                var timeoutMs = _teaserModel.TeaserTimeoutDurationMs;
                // With the tooltip enabled, passes alternate between tooltip and plain. With it
                // disabled, every pass is plain and the flag stays false.
                if (_teaserModel.IsTooltipEnabled && !_teaserWasShown)
                {
                    // The tooltip node stays highlighted only while the tooltip teaser plays;
                    // disposal at the end of the block removes the highlight.
                    using var highlight = _bingoRoomLayout.OverRoomPlaceholder.HighlightNodes(_bffWidgetView.TooltipNode);

                    await _bffWidgetView.ShowTeaserAsync(true, teaserToken);
                    _teaserWasShown = true;
                }
                else
                {
                    await _bffWidgetView.ShowTeaserAsync(false, teaserToken);
                    _teaserWasShown = false;
                }

                // Checked after each show, because cancellation or the controller's death may
                // happen during the transition.
                if (IsControllerDead || teaserToken.IsCancellationRequested)
                {
                    return;
                }

                await MonosyneTimer.WaitSafeAsync(timeoutMs, _bffWidgetView.FramePulse, teaserToken);
            }
        }

        /// <summary>
        /// The null-conditional covers calls made after OnStop has released the source.
        /// </summary>
        private void StopShowTeaser()
        {
            _teaserTokenSource?.Cancel();
        }

        /// <summary>
        /// Shows the error popup with a fixed message and with its close, support and info buttons
        /// hidden.
        /// </summary>
        private Task ShowErrorPopupAsync(IViewContext context)
        {
            return _showErrorPopupCommand.ExecuteAsync(35031, context, StopToken, "", (p) =>
            {
                p.CloseButtonHidden   = true;
                p.SupportButtonHidden = true;
                p.InfoButtonHidden    = true;
                p.Text                = "An error has occurred and we are working to resolve the issue as soon as possible! We apologize for the inconvenience. Please try again later!";
            });
        }

        /// <summary>
        /// The threshold is BcsMaximizedFinishVisiblePosition × TierModel.Size. For example, with
        /// 0.8 and size 10 the threshold is 8, so progress 8 gives Finish and 7.9 gives NotFinish.
        /// Scroll events pass their horizontal progress through the same test.
        /// </summary>
        private void UpdateMaximizedViewGrandRewardState(float progress, bool animated)
        {
            var                   newState = progress >= _config.BcsMaximizedFinishVisiblePosition * _roundModel.TierModel.Size ? GrandRewardState.Finish : GrandRewardState.NotFinish;
            var                   grandRewardComponent = _maximizedWidgetView.ContentView.GrandRewardComponent;

            // The state changes only on a real transition, so the continuous stream of scroll
            // events does not replay the animation.
            if (newState != grandRewardComponent.GetState())
            {
                grandRewardComponent.SetState(newState, animated);
            }
        }

        /// <summary>
        /// The card count is ignored; the flag only ever goes from false to true.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            _cardsBought = true;
            
            if (IsWidgetActive)
            {
                _bffWidgetView.DisableWidget();
            }
        }
    }
}
