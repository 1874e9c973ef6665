/*
 * Points the player to the garden button. A named Flow sends the garden-button analytics event,
 * then highlights the background nodes and the button while an animated overlay waits for the
 * button click, then records the "garden" impression. The result comes from the token once the
 * Flow has run.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Domain.Sessions;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowGardenButtonExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;

        public ChefShowGardenButtonExplanationTutorialStep(
            IChefViewsProvider viewsProvider,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession,
            IChefTutorialImpressionCommand tutorialImpressionCommand)
        {
            _viewsProvider = viewsProvider;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _tutorialImpressionCommand = tutorialImpressionCommand;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowGardenButton;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            await new Flow(token, "ChefShowGardenButtonExplanationTutorialStepFlow")
                .WithVoid(() => _chefAnalytics.SendTutorialGardenButtonShowedImpression(_chefSession.Id))
                .WithTask(() => ShowGardenButtonAsync(context, token))
                .WithVoid(() => _tutorialImpressionCommand.Execute("garden", token))
                .Run();
            
            // Success unless the token was cancelled by the time the Flow finished.
            return token.IsCancellationRequested 
                ? ChefTutorialStepResult.CreateCancelled()
                : ChefTutorialStepResult.CreateSuccessful();
        }

        private async Task ShowGardenButtonAsync(IChefTutorialContext context, CancellationToken token)
        {
            // Two highlights are stacked and released in reverse order, button first, once the
            // click wait finishes, so the "garden" impression is recorded after both are gone.
            using (_viewsProvider.MainPageBackground.HighlightNodes(context.DedicatedRenderer))
            using (_viewsProvider.GardenButton.HighlightButtonForClick(context.DedicatedRenderer))
            {
                // The animated overlay step completes together with
                // GardenButton.WaitForClickAsync, which gets the step token.
                await context.Overlay.ShowStepWithAnimationAsync(Id, 
                    () => _viewsProvider.GardenButton.WaitForClickAsync(token), token);
            }
        }
    }
}
