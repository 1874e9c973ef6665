/*
 * Records the "tutorial_video" impression first, then triggers the featured-system entry holding
 * the first category set's video. While that runs, an uncontrolled playback is registered with the
 * music coordinator, and the registration is disposed once the trigger completes. The token is not
 * passed to the trigger; it is only checked afterwards to choose the result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowVideoTutorialStep : IChefTutorialStep
    {
        private readonly ChefSession _chefSession;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IMusicCoordinator _musicCoordinator;

        public ChefShowVideoTutorialStep(ChefSession chefSession, IChefTutorialImpressionCommand tutorialImpressionCommand, IFeaturedTriggeringSystem featuredTriggeringSystem, IMusicCoordinator musicCoordinator)
        {
            _chefSession = chefSession;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _musicCoordinator = musicCoordinator;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowVideo;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // The impression is sent before playback, so even a cancelled run has already recorded
            // it.
            _tutorialImpressionCommand.Execute("tutorial_video", token);
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                // This needs at least one category set; an empty collection makes the [0] indexer
                // throw.
                await _featuredTriggeringSystem.TriggerAsync(_chefSession.Restaurant.CategorySets[0].SetVideoFeatureId, context.Controller);
            }

            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
