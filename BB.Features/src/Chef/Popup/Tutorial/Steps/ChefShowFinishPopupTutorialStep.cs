/*
 * Closes the tutorial: it sends the completion analytics event, shows the finish popup as a
 * navigable overlay step, then awaits the "finished" impression in a child view context.
 * Cancellation while the popup is shown gives a cancelled result, while a cancelled impression
 * result gives a failed one.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowFinishPopupTutorialStep : IChefTutorialStep
    {
        private readonly NavigationStack _navigationStack;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowFinishPopupTutorialStep(
            NavigationStack navigationStack, 
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession)
        {
            _navigationStack = navigationStack;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowFinishPopup;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            _chefAnalytics.SendTutorialCompletedPopupShowedImpression(_chefSession.Id);
            await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            // The child context is disposed when the method returns, after the impression command
            // has completed.
            using var childViewContext = context.ViewContext.CreateChild();
            var tutorialImpressionResult = await _tutorialImpressionCommand.ExecuteAsync("finished", childViewContext, token);

            // A cancelled impression is reported as a failure with this message, not as a
            // cancellation.
            return tutorialImpressionResult.IsCancelled 
                ? ChefTutorialStepResult.CreateFailed("Finish tutorial impression failed") 
                : ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
