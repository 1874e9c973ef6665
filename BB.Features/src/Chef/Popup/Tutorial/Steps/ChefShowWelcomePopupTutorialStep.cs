/*
 * Sends the tutorial-started analytics impression, plays the show and hide animations of the
 * welcome overlay's sub-step 1, and then records the "welcome" impression, all within one Flow. It
 * does not wait for StepClosed. Sub-step 2 of the same id is played by the rules popup step.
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
    internal class ChefShowWelcomePopupTutorialStep : IChefTutorialStep
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;

        public ChefShowWelcomePopupTutorialStep(IChefAnalytics chefAnalytics, ChefSession chefSession, IChefTutorialImpressionCommand tutorialImpressionCommand)
        {
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _tutorialImpressionCommand = tutorialImpressionCommand;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowWelcomePopup;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            await new Flow(token, "ChefShowWelcomePopupTutorialStepFlow")
                .WithVoid(SendTutorialStartedImpression)
                .WithTask(() => context.Overlay.ShowStepAnimatedAsync(Id, 1))
                .WithTask(() => context.Overlay.HideStepAnimatedAsync(Id, 1))
                .WithVoid(() => _tutorialImpressionCommand.Execute("welcome", token))
                .Run();
            
            // The token is read after the Flow returns, so cancellation anywhere in the sequence
            // reports Cancelled.
            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }

        /// <summary>
        /// Passed to WithVoid as a method group, so it is the first action of every run, before any
        /// animation.
        /// </summary>
        private void SendTutorialStartedImpression()
        {
            _chefAnalytics.SendTutorialStartedImpression(_chefSession.Id);
        }
    }
}
