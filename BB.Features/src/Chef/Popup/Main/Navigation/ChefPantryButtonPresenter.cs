/*
 * Presenter for the pantry button on the main chef page. It runs Initialize, SetupView, Start and
 * Stop in that order, and Start needs both the controller, for the frame pulse, and the component.
 * The button's indication is on while pantry passes are available or a trade offer is active.
 * Tooltips are shown after RunAnimationsAsync has played any pending checkout animation, and again
 * after tutorial completion, golden pantry updates and store closing. Store opening blocks and
 * cancels them. Each display cancels the previous run through one token source linked to the
 * controller's stop token, so at most one tooltip sequence is meant to run at a time.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;


namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefPantryButtonPresenter : IChefPantryButtonPresenter
    {
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        private readonly IChefNavigationService _navigationService;
        private readonly IChefCookingFlowManager _chefCookingFlowManager;
        private readonly Func<ContainerNode, IChefPantryButtonComponent> _componentFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefPantryPassCheckoutAnimator _pantryPassCheckoutAnimator;

        private IChefPantryButtonComponent _component;
        private ControllerBase _controller;
        /// <summary>
        /// Created on the first display and linked to the controller's StopToken, so stopping the
        /// controller also cancels a tooltip in progress.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _showTooltipsTokenSource;
        private Countdown _pantryPassCountdown;
        /// <summary>
        /// True from StoreOpened until StoreClosed; while set, DisplayTooltips does nothing.
        /// </summary>
        private bool _displayTooltipsRestricted;

        public ChefPantryButtonPresenter(ChefSession chefSession,
                                         ChefEventAggregator chefEventAggregator,
                                         IChefGoldenPantryDataProvider goldenPantryDataProvider,
                                         IChefSendTooltipImpressionCommand tooltipImpressionCommand,
                                         IChefPantryPassCheckoutAnimator pantryPassCheckoutAnimator,
                                         IChefNavigationService navigationService,
                                         IChefCookingFlowManager chefCookingFlowManager,
                                         Func<ContainerNode, IChefPantryButtonComponent> componentFactory,
                                         IChefAnalytics chefAnalytics)
        {
            _chefSession = chefSession;
            _chefEventAggregator = chefEventAggregator;
            _goldenPantryDataProvider = goldenPantryDataProvider;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _pantryPassCheckoutAnimator = pantryPassCheckoutAnimator;
            _navigationService = navigationService;
            _chefCookingFlowManager = chefCookingFlowManager;
            _componentFactory = componentFactory;
            _chefAnalytics = chefAnalytics;
        }

        public void Initialize(ControllerBase controller)
        {
            _controller = controller;
        }

        public void SetupView(ContainerNode node)
        {
            _component = _componentFactory(node);
        }

        public void Start()
        {
            _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _chefEventAggregator.TutorialCompleted.Subscribe(OnTutorialCompleted);
            _chefEventAggregator.StoreOpened.Subscribe(OnStoreOpened);
            _chefEventAggregator.StoreClosed.Subscribe(OnStoreClosed);
            _component.Clicked += OnPantryButtonClicked;
            _pantryPassCountdown = new Countdown(_controller.ViewContext.View.Game.FramePulse);

            ActualizeIcons();
        }

        public void Stop()
        {
            // The component and countdown checks let Stop tolerate SetupView or Start never having
            // run, for those two members only.
            if (_component != null)
            {
                _component.Clicked -= OnPantryButtonClicked;
            }

            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _pantryPassCountdown.DisposeIfNotNull();
            _chefEventAggregator.TutorialCompleted.Unsubscribe(OnTutorialCompleted);
            _chefEventAggregator.StoreOpened.Unsubscribe(OnStoreOpened);
            _chefEventAggregator.StoreClosed.Unsubscribe(OnStoreClosed);
        }

        public async Task RunAnimationsAsync()
        {
            // Plays the checkout only when the animator is charged: the fly-to animation to the
            // placeholder, then the button's own state animation, then the animator is
            // deinitialized. Tooltips are displayed in either case.
            if (_pantryPassCheckoutAnimator.ChargedForCheckoutAnimation)
            {
                await _pantryPassCheckoutAnimator.AnimateCheckoutAsync(_component.FlyToPlaceholder);
                await _component.AnimatePantryPassCheckoutAsync();
                _pantryPassCheckoutAnimator.Deinitialize();
            }

            DisplayTooltips();
        }

        public void ActualizeIcons()
        {
            // For example, with no available passes but an active trade offer, the indication is
            // still shown.
            var needToShowIndication = _goldenPantryDataProvider.Model.HasAvailablePantryPasses
                                       || _chefSession.TradeOffer.IsActive;
            _component.ToggleIndication(needToShowIndication);

            // This analytics event fires on every call while the offer is active, including each
            // qualifying data update.
            if (_chefSession.TradeOffer.IsActive)
            {
                _chefAnalytics.SendTradeOfferIndicationShown(_chefSession.Id);
            }
        }

        private async Task ShowTooltipsAsync(System.Threading.CancellationToken token)
        {
            // The tooltip is marked shown and analytics are sent only if the show finished without
            // cancellation, so a cancelled show can run again later. The clicked-analytics flag is
            // true after a completed show, false when no tooltip was due, and unchanged after a
            // cancelled show.
            if (_chefSession.TradeOffer.ShouldShowTradeOfferTooltip)
            {
                await ShowTradeOfferTooltipAsync(token);
                // The awaited show can return without throwing once the token is cancelled, so
                // cancellation is checked explicitly here.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                _chefSession.TradeOffer.SetTradeOfferTooltipShown();
                _chefAnalytics.SendTradeOfferTooltipShown(_chefSession.Id);
                _chefSession.TradeOffer.ShouldSendTradeOfferTooltipClickedAnalytics = true;
            }
            else
            {
                _chefSession.TradeOffer.ShouldSendTradeOfferTooltipClickedAnalytics = false;
            }
        }

        private async Task ShowTradeOfferTooltipAsync(System.Threading.CancellationToken token)
        {
            await _component.ShowTradeOfferTooltipAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The impression is recorded only after the tooltip has been shown in full.
            _tooltipImpressionCommand.Execute("trade_offer_impression_viewed");
        }

        private async void DisplayTooltips()
        {
            if (_displayTooltipsRestricted)
            {
                return;
            }

            // The first call creates the source; later calls cancel it first, so a tooltip still
            // showing from an earlier call is stopped before the new run reads Token.
            if (_showTooltipsTokenSource == null)
            {
                _showTooltipsTokenSource = new RepeatableLinkedCancellationTokenSource(_controller.StopToken);
            }
            else
            {
                _showTooltipsTokenSource.Cancel();
            }

            await ShowTooltipsAsync(_showTooltipsTokenSource.Token);
        }

        private void OnPantryButtonClicked()
        {
            _navigationService.NavigateToPage(ChefPage.Pantry);
        }

        /// <summary>
        /// Waits for the cooking flow to finish, then checks the stop token because the controller
        /// may have stopped during the wait. TiersMapDataReceived skips the icon update, and only
        /// GoldenPantryUpdated also shows tooltips again.
        /// </summary>
        private async void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            await _chefCookingFlowManager.WaitAsync();
            if (_controller.StopToken.IsCancellationRequested)
            {
                return;
            }

            if (mode != ChefDataUpdatedEventMode.TiersMapDataReceived)
            {
                ActualizeIcons();
            }

            if (mode == ChefDataUpdatedEventMode.GoldenPantryUpdated)
            {
                DisplayTooltips();
            }
        }

        private void OnTutorialCompleted()
        {
            DisplayTooltips();
        }

        /// <summary>
        /// Opening the store blocks new tooltips and cancels a running one; closing it lifts the
        /// block and tries again.
        /// </summary>
        private void OnStoreOpened()
        {
            _displayTooltipsRestricted = true;
            _showTooltipsTokenSource?.Cancel();
        }

        private void OnStoreClosed()
        {
            _displayTooltipsRestricted = false;
            DisplayTooltips();
        }
    }
}
