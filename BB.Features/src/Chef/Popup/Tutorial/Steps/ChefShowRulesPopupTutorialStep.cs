/*
 * Shows the rules popup as sub-step 2 of the welcome step's overlay rather than under its own id.
 * Beforehand it sends the how-to-play analytics impression. It then waits for StepClosed through
 * the navigation stack and records "how_to_play" on success. ChefShowWelcomePopupTutorialStep
 * plays sub-step 1 of the same parent id.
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
    internal class ChefShowRulesPopupTutorialStep: IChefTutorialStep
    {
        /// <summary>
        /// Id reports ShowRulesPopup, but the overlay is driven with ShowWelcomePopup and sub-step
        /// 2, so the content comes from the welcome entry's second sub-step.
        /// </summary>
        private const int ShowRulesPopupSubStepId = 2;
        private const ChefTutorialStepId ParentStepId = ChefTutorialStepId.ShowWelcomePopup;
        private readonly NavigationStack _navigationStack;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowRulesPopupTutorialStep(NavigationStack navigationStack, IChefTutorialImpressionCommand tutorialImpressionCommand, ChefSession chefSession, IChefAnalytics chefAnalytics)
        {
            _navigationStack = navigationStack;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowRulesPopup;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            _chefAnalytics.SendTutorialHowToPlayImpression(_chefSession.Id);
            await context.Overlay.ShowStepAsync(ParentStepId, ShowRulesPopupSubStepId, _navigationStack, token);
            // A cancelled run returns Cancelled without recording "how_to_play", although the
            // analytics impression has already gone out.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            _tutorialImpressionCommand.Execute("how_to_play", token);
            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
