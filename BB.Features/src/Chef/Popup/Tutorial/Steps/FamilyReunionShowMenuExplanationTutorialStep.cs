/*
 * Runs the menu explanation tutorial step. A Flow sends the menu explanation analytics impression,
 * shows and then hides overlay sub-step 1 while the menu is highlighted, and records the menu
 * impression. The result is cancelled if the token was cancelled by the end, otherwise successful.
 */
#nullable enable
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class FamilyReunionShowMenuExplanationTutorialStep : IChefTutorialStep
    {
        private readonly ChefSession _chefSession;
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;

        public FamilyReunionShowMenuExplanationTutorialStep(ChefSession chefSession, IChefViewsProvider viewsProvider, IChefAnalytics chefAnalytics, IChefTutorialImpressionCommand tutorialImpressionCommand)
        {
            _chefSession = chefSession;
            _viewsProvider = viewsProvider;
            _chefAnalytics = chefAnalytics;
            _tutorialImpressionCommand = tutorialImpressionCommand;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowMenuExplanation;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            await new Flow(token, $"{nameof(FamilyReunionShowMenuExplanationTutorialStep)}Flow")
                .WithVoid(() => { _chefAnalytics.SendTutorialMenuExplanationShowedImpression(_chefSession.Id); })
                .WithTask(() => ShowMenuExplanationAsync(context, token))
                .WithVoid(() => _tutorialImpressionCommand.Execute("menu", token)) // placementId different from step id here
                .Run();

            // Checked after the Flow, so a cancelled run reports cancelled even if some of its
            // steps already ran.
            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }

        /// <summary>
        /// Keeps the menu highlighted across both the show and the hide of sub-step 1, and clears
        /// it when either returns or throws.
        /// </summary>
        private async Task ShowMenuExplanationAsync(IChefTutorialContext context, CancellationToken token)
        {
            using (_viewsProvider.Menu.HighlightMenu(context.DedicatedRenderer))
            {
                await context.Overlay.ShowStepAnimatedAsync(Id, 1);

                // If the token is cancelled after showing, the hide is skipped, but leaving the
                // using block still removes the highlight.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await context.Overlay.HideStepAnimatedAsync(Id, 1);
            }
        }
    }
}
