/*
 * Sends the how-to-ingredients analytics impression, then shows sub-step 1 of this step's overlay
 * and waits until the overlay raises StepClosed while registered on the navigation stack. After
 * that it records the "how_to_ingredients" tutorial impression, unless cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowIngredientRulesPopupTutorialStep : IChefTutorialStep
    {
        private readonly NavigationStack _navigationStack;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowIngredientRulesPopupTutorialStep(NavigationStack navigationStack, IChefTutorialImpressionCommand tutorialImpressionCommand, ChefSession chefSession, IChefAnalytics chefAnalytics)
        {
            _navigationStack = navigationStack;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowIngredientsRulesPopup;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            _chefAnalytics.SendTutorialHowToIngredientsImpression(_chefSession.Id);
            await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            // The token is checked only after the whole show-wait-hide sequence. A cancelled run
            // returns Cancelled and skips the tutorial impression, though the analytics impression
            // has already been sent.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            _tutorialImpressionCommand.Execute("how_to_ingredients", token);
            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
