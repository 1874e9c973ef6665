/*
 * Shows the ingredient popup's ask-for-ingredient tutorial view as a popup that appears with a
 * fade, and waits until that popup call finishes. Unless cancelled, it then sends a click
 * analytics event, records the "ask_friend" impression and raises a request to close the
 * ingredient info popup. The view is told whether gifts can only be sent.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.GiftCenter;
using Monosyne;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowIngredientPopupAskForIngredientTutorialStep : IChefTutorialStep
    {
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ChefShowingBehaviorFactory _showingBehaviorFactory;
        private readonly IChefAnalytics _chefAnalytics;

        public ChefShowIngredientPopupAskForIngredientTutorialStep(IChefTutorialImpressionCommand tutorialImpressionCommand,
                                                                   IShowPopupCommand showPopupCommand,
                                                                   IChefResourcesPathResolver pathResolver,
                                                                   ChefSession chefSession,
                                                                   ChefEventAggregator eventAggregator,
                                                                   IGiftCenterSettings giftCenterSettings,
                                                                   IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                                                   ChefShowingBehaviorFactory showingBehaviorFactory,
                                                                   IChefAnalytics chefAnalytics)
        {
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _giftCenterSettings = giftCenterSettings;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _showingBehaviorFactory = showingBehaviorFactory;
            _chefAnalytics = chefAnalytics;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowIngredientPopupAskForIngredientExplanation;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // Both flags must be true: gift center supported but the send-gifts-only feature off
            // gives false. The value is computed before the popup opens and handed to view.Setup.
            var supportSendingGiftsExclusively = _giftCenterSettings.SupportsGiftCenter && _bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled;
            // The child view context exists only while the popup is shown and is disposed before
            // any follow-up action runs.
            using (var childViewContext = context.ViewContext.CreateChild())
            {
                // The view path is resolved from the session id; the popup call's result is
                // awaited but discarded.
                await _showPopupCommand.CreateAndShowPopupAsync<IIngredientPopupAskForIngredientTutorialStepView, Unit>(
                    _pathResolver.GetIngredientPopupAskForIngredientTutorialStepViewPath(_chefSession.Id), childViewContext, token,
                    view => view.Setup(supportSendingGiftsExclusively),
                    _showingBehaviorFactory.WithFade().Create());
            }

            // On cancellation, no analytics event is sent, no impression is recorded and no close
            // request is raised.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            // The order is analytics event, then impression, then close request. The impression is
            // called through Execute with nothing awaited, so the close event is raised right
            // after it.
            _chefAnalytics.SendTutorialMissingIngredientsRequestPopupClicked(_chefSession.Id);
            _tutorialImpressionCommand.Execute("ask_friend", token);
            _eventAggregator.IngredientInfoPopupCloseRequested.Raise();
            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
