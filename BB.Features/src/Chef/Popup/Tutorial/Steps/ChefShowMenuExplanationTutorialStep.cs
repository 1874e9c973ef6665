/*
 * Highlights the menu on the dedicated renderer while the overlay plays the show and hide
 * animations for sub-step 1. This runs inside a Flow that first sends an analytics impression and
 * finally records the "menu" impression. Unlike the rules steps, it neither waits for StepClosed
 * nor touches the navigation stack.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowMenuExplanationTutorialStep : IChefTutorialStep
    {
        private readonly ChefSession _chefSession;
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;

        public ChefShowMenuExplanationTutorialStep(ChefSession chefSession, IChefViewsProvider viewsProvider, IChefAnalytics chefAnalytics, IChefTutorialImpressionCommand tutorialImpressionCommand)
        {
            _chefSession = chefSession;
            _viewsProvider = viewsProvider;
            _chefAnalytics = chefAnalytics;
            _tutorialImpressionCommand = tutorialImpressionCommand;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowMenuExplanation;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            await new Flow(token, "ChefShowMenuExplanationTutorialStepFlow")
                .WithVoid(() => _chefAnalytics.SendTutorialMenuExplanationShowedImpression(_chefSession.Id))
                .WithTask(() => ShowMenuExplanationAsync(context, token))
                .WithVoid(() => _tutorialImpressionCommand.Execute("menu", token))
                .Run();

            // The result depends only on the token's state after the Flow returns, so a
            // cancellation at any point before then reports Cancelled.
            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }

        private async Task ShowMenuExplanationAsync(IChefTutorialContext context, CancellationToken token)
        {
            // The object HighlightMenu returns is disposed on every exit from this block,
            // including the early return on cancellation.
            using (_viewsProvider.Menu.HighlightMenu(context.DedicatedRenderer))
            {
                await context.Overlay.ShowStepAnimatedAsync(Id, 1);
                // If cancellation arrives after the show animation, the hide animation is skipped
                // and the block is left at once.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await context.Overlay.HideStepAnimatedAsync(Id, 1);
            }
        }
    }
}
