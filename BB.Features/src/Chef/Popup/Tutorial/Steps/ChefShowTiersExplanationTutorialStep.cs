/*
 * Runs the tiers button tutorial step. It highlights the tier button on the dedicated renderer,
 * records the points_earned impression and the tier-button analytics impression, then awaits the
 * overlay for this step on the navigation stack. The highlight is removed when the overlay
 * returns. Unlike the seed step, the impression is recorded before the overlay is shown, so it is
 * sent even when the step is later cancelled.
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
    internal class ChefShowTiersExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefViewsProvider _chefViewsProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly NavigationStack _navigationStack;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowTiersExplanationTutorialStep(IChefViewsProvider chefViewsProvider, IChefTutorialImpressionCommand tutorialImpressionCommand, NavigationStack navigationStack, IChefAnalytics chefAnalytics, ChefSession chefSession)
        {
            _chefViewsProvider = chefViewsProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _navigationStack = navigationStack;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowTiersButton;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // Disposing the returned handle at the end of the using block clears the highlight,
            // also when ShowStepAsync throws.
            using (_chefViewsProvider.TierButton.HighlightButton(context.DedicatedRenderer))
            {
                _tutorialImpressionCommand.Execute("points_earned", token); // placementId different from step id here
                _chefAnalytics.SendTutorialTierButtonShowedImpression(_chefSession.Id);
                await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            }

            // Cancellation during the overlay gives a cancelled result; otherwise the step
            // succeeds with no further work.
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
