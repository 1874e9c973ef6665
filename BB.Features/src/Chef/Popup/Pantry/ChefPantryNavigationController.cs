/*
 * Handles the pantry page's back button. The controller subscribes to the navigation component's
 * BackClicked event on start and unsubscribes on stop. A back click navigates back at once unless
 * the session's trade offer asks for an exit confirmation. In that case a confirmation popup is
 * shown first, and its bool result decides whether to leave. After either answer, the session is
 * marked so the popup is not requested again, and a tooltip impression and an analytics event with
 * the choice are sent.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ConfirmationPopups;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry
{
    internal class ChefPantryNavigationController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefPantryNavigationComponent> _navigationComponentFactory;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ChefPopupShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        private readonly IChefAnalytics _chefAnalytics;

        private IChefPantryNavigationComponent _navigationComponent;

        public ChefPantryNavigationController(
            Func<ContainerNode, IChefPantryNavigationComponent> navigationComponentFactory,
            ChefSession chefSession,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            Func<ChefPopupShowingBehaviorFactory> showingBehaviorFactory,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand,
            IChefAnalytics chefAnalytics,
            IChefNavigationService navigationService)
        {
            _navigationComponentFactory = navigationComponentFactory;
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _chefAnalytics = chefAnalytics;
            _navigationService = navigationService;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The component is built over this controller's Canvas once, during initialization,
            // and is reused across start and stop cycles.
            _navigationComponent = _navigationComponentFactory(Canvas);
        }

        protected override void OnStart()
        {
            _navigationComponent.BackClicked += PageOnBackClicked;
        }

        protected override void OnStop()
        {
            _navigationComponent.BackClicked -= PageOnBackClicked;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// This is async void because it is an event handler; the code after the await runs only
        /// when the popup finishes.
        /// </summary>
        private async void PageOnBackClicked()
        {
            if (_chefSession.TradeOffer.ShouldShowExitConfirmationPopup)
            {
                var confirmationOperation = await ShowConfirmationPopupAsync();
                
                // The popup can be cancelled through StopToken, or the controller may have been
                // stopped or disposed while the popup was open. In both cases nothing is recorded
                // and no navigation happens.
                if (confirmationOperation.IsCancelled || IsControllerDead)
                {
                    return;
                }
                
                // This runs for either answer, so declining still counts as the popup having been
                // shown.
                _chefSession.TradeOffer.SetExitConfirmationPopupShown();
                _tooltipImpressionCommand.Execute("trade_offer_exit_confirmation_popup_viewed");
                _chefAnalytics.SendTradeOfferTryingToCloseTraderOfferPopupConfirmationClicked(_chefSession.Id, confirmationOperation.Result);
                
                // Only a true result navigates back; false leaves the pantry page open.
                if (confirmationOperation.Result)
                {
                    _navigationService.NavigateBack();
                }
            }
            else
            {
                _navigationService.NavigateBack();
            }
        }
        
        private Task<OperationResult<bool>> ShowConfirmationPopupAsync()
        {
            var showingBehavior = _showingBehaviorFactory()
                .Setup(b => b.ShowOptions ^= ShowingBehaviorOptions.CloseRunningState)
                .WithFade()
                .Create();
            
            // The popup path depends on the session id. Passing StopToken lets stopping this
            // controller cancel the pending popup.
            return _showPopupCommand.CreateAndShowPopupAsync<IChefTradeOfferConfirmationPopup, bool>(
                _chefResourcesPathResolver.GetTradeOfferPantryConfirmationPopupPath(_chefSession.Id),
                ViewContext,
                StopToken,
                showingBehavior: showingBehavior);
        }
    }
}
