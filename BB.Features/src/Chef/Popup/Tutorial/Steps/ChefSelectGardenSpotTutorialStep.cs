/*
 * Asks the player to tap the first garden spot. The spot stays highlighted while an animated
 * overlay step waits for that click. Analytics are sent before the click, and the "garden_spot"
 * impression is recorded after it, still inside the highlight. A cancelled token returns a
 * cancelled result and skips the impression.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefSelectGardenSpotTutorialStep : IChefTutorialStep
    {
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefSelectGardenSpotTutorialStep(
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            IChefViewsProvider viewsProvider,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession)
        {
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _viewsProvider = viewsProvider;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.SelectGardenSpot;
    
        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            var gardenField = _viewsProvider.GardenField;
            using (gardenField.HighlightFirstSpot(context.DedicatedRenderer))
            {
                _chefAnalytics.SendTutorialSelectGardenSpotShowedImpression(_chefSession.Id);
                // The animated overlay step completes with the click wait, which gets the same
                // dedicated renderer and token.
                await context.Overlay.ShowStepWithAnimationAsync(Id, () => gardenField.WaitForClickOnFirstSpotAsync(context.DedicatedRenderer, token), token);
            
                if (token.IsCancellationRequested)
                    return ChefTutorialStepResult.CreateCancelled();
            
                // Execute is not awaited, so success is reported without waiting for the
                // impression command to finish.
                _tutorialImpressionCommand.Execute("garden_spot", token);
            }
            
            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
