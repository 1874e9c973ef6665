/*
 * Runs the seed explanation tutorial step. It highlights the first garden spot on the dedicated
 * renderer, sends the seed-shown analytics impression and awaits the overlay for this step on the
 * navigation stack. The highlight is disposed once the overlay returns. A cancelled token gives a
 * cancelled result; otherwise the watering_step impression is recorded and the step succeeds.
 */
#nullable enable
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowSeedExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly NavigationStack _navigationStack;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowSeedExplanationTutorialStep(IChefViewsProvider viewsProvider, IChefTutorialImpressionCommand tutorialImpressionCommand, NavigationStack navigationStack, IChefAnalytics chefAnalytics, ChefSession chefSession)
        {
            _viewsProvider = viewsProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _navigationStack = navigationStack;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowSeedExplanation;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // The using block removes the highlight when ShowStepAsync completes or throws, so the
            // spot does not stay highlighted after the step.
            using (_viewsProvider.GardenField.HighlightFirstSpot(context.DedicatedRenderer))
            {
                _chefAnalytics.SendTutorialGardenSeedShowedImpression(_chefSession.Id);
                await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            }

            // This is checked after the overlay returns, so a cancelled run ends without recording
            // the impression below.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            _tutorialImpressionCommand.Execute("watering_step", token); // placementId different from step id here
            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
