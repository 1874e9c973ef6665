/*
 * Runs the welcome popup tutorial step, which also marks the start of the tutorial in analytics. A
 * Flow sends the tutorial-started impression, shows and then hides overlay sub-step 1, and records
 * the welcome impression. The result is cancelled if the token was cancelled by the end, otherwise
 * successful.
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
    internal class FamilyReunionShowWelcomePopupTutorialStep : IChefTutorialStep
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;

        public FamilyReunionShowWelcomePopupTutorialStep(IChefAnalytics chefAnalytics, ChefSession chefSession, IChefTutorialImpressionCommand tutorialImpressionCommand)
        {
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _tutorialImpressionCommand = tutorialImpressionCommand;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowWelcomePopup;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            await new Flow(token, $"{nameof(FamilyReunionShowWelcomePopupTutorialStep)}Flow")
               .WithVoid(SendTutorialStartedImpression)
               .WithTask(() => context.Overlay.ShowStepAnimatedAsync(Id, 1))
               .WithTask(() => context.Overlay.HideStepAnimatedAsync(Id, 1))
               .WithVoid(() => _tutorialImpressionCommand.Execute("welcome", token)) // placementId different from step id here
               .Run();

            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }

        /// <summary>
        /// Sends the tutorial-started analytics event for the current session id. It is passed to
        /// the Flow as a method group, first in the chain.
        /// </summary>
        private void SendTutorialStartedImpression()
        {
            _chefAnalytics.SendTutorialStartedImpression(_chefSession.Id);
        }
    }
}
