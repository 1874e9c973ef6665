/*
 * Runs the keep-watering explanation step. It records the keep_watering impression first, then
 * highlights the garden watering nodes, sends the keep-watering analytics impression and awaits
 * the overlay for this step on the navigation stack. Because the impression is executed before the
 * highlight and the overlay, it is recorded even if the step ends cancelled.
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
    internal class ChefShowWateringExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly NavigationStack _navigationStack;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowWateringExplanationTutorialStep(IChefViewsProvider viewsProvider, IChefTutorialImpressionCommand tutorialImpressionCommand, NavigationStack navigationStack, IChefAnalytics chefAnalytics, ChefSession chefSession)
        {
            _viewsProvider = viewsProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _navigationStack = navigationStack;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowWateringExplanation;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            _tutorialImpressionCommand.Execute("keep_watering", token); // placementId different from step id here
            // The watering nodes stay highlighted only while the overlay is awaited; the using
            // block clears them when ShowStepAsync returns or throws.
            using (_viewsProvider.GardenWatering.HighlightNodes(context.DedicatedRenderer))
            {
                _chefAnalytics.SendTutorialGardenKeepWateringShowedImpression(_chefSession.Id);
                await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            }

            // A token cancelled during the overlay becomes a cancelled result; the earlier
            // impression is not undone.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
