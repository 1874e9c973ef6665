/*
 * Runs the tutorial step where the player plants a seed in a garden spot. It asks the garden to
 * request planting, highlights the first spot and the seeds menu, shows two overlay sub-steps,
 * then waits for the garden service to report how planting went. The wait starts before anything
 * is shown. The seed-menu highlight ends when the plant button is clicked, while the spot
 * highlight lasts until the planting result is known. Cancellation is checked after each await and
 * gives a cancelled result, and a planting-failed event gives a failed result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefPlantGardenSeedTutorialStep : IChefTutorialStep
    {
        /// <summary>
        /// Overlay sub-step numbers: the seed-menu explanation comes first, then the plant-seed
        /// prompt.
        /// </summary>
        private const int SeedMenuSubStepId = 1;
        private const int PlantSeedSubStepId = 2;

        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefGardenService _gardenService;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly NavigationStack _navigationStack;
        private readonly ChefEventAggregator _eventAggregator;
        public ChefTutorialStepId Id => ChefTutorialStepId.PlantGardenSeed;

        public ChefPlantGardenSeedTutorialStep(
            IChefViewsProvider viewsProvider, 
            IChefGardenService gardenService,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession,
            NavigationStack navigationStack,
            ChefEventAggregator eventAggregator)
        {
            _viewsProvider = viewsProvider;
            _gardenService = gardenService;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _navigationStack = navigationStack;
            _eventAggregator = eventAggregator;
        }

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // Called before the request is raised. The method runs synchronously up to its WhenAny
            // await, so both event tasks exist before anything can plant a seed.
            var plantTask = WaitForSeedPlantedAsync(token);

            // Raises the planting request with position 1.
            _eventAggregator.SpotPlantingRequestedByPosition.Raise(1);
            
            IChefGardenSeedsMenuTutorialView seedMenu = _viewsProvider.SeedsMenu;

            using (_viewsProvider.GardenField.HighlightFirstSpot(context.DedicatedRenderer))
            {
                using (seedMenu.HighlightMenu(context.DedicatedRenderer))
                {
                    _chefAnalytics.SendTutorialGardenSeedMenuShowedImpression(_chefSession.Id);
                    await context.Overlay.ShowStepAsync(Id, SeedMenuSubStepId, _navigationStack, token);

                    if (token.IsCancellationRequested)
                        return ChefTutorialStepResult.CreateCancelled();
                    
                    _chefAnalytics.SendTutorialPlantGardenSpotShowedImpression(_chefSession.Id);
                    seedMenu.ShowTutorialState();

                    // Completes after the player clicks the plant button in the seeds menu, and
                    // the menu highlight is released right after.
                    await context.Overlay.ShowStepWithAnimationAsync(Id, PlantSeedSubStepId, 
                        () => seedMenu.WaitForClickOnPlantButtonAsync(context.DedicatedRenderer, token), token);
                }

                if (token.IsCancellationRequested)
                    return ChefTutorialStepResult.CreateCancelled();

                // Awaited with the first spot still highlighted; the cancellation check that
                // follows makes a cancelled token win over the planting result.
                var plantResult = await plantTask;

                if (token.IsCancellationRequested)
                    return ChefTutorialStepResult.CreateCancelled();

                if (!plantResult)
                    return ChefTutorialStepResult.CreateFailed("Seed planting failed");
            }

            return ChefTutorialStepResult.CreateSuccessful();
        }
        
        private async Task<bool> WaitForSeedPlantedAsync(CancellationToken token)
        {
            // Both event tasks share this linked source, so they stop together once one finishes
            // or when the outer token is cancelled.
            using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            
            var plantingCompletedTask = TypeExtensions.FromEventSafeAsync<ChefGardenPlantedSpot>(
                    a => _gardenService.SeedPlanted += a,
                    a => _gardenService.SeedPlanted -= a,
                    linkedTokenSource.Token);
            var plantingFailedTask = TaskUtils.FromEventSafe(
                a => _gardenService.SeedPlantingFailed += a,
                a => _gardenService.SeedPlantingFailed -= a,
                linkedTokenSource.Token);
            
            // The result is true only when the SeedPlanted task finishes first; if the failure
            // task ends first, for any reason, it is false.
            var completedTask = await Task.WhenAny(plantingCompletedTask, plantingFailedTask);
            // Cancels the token of the task that lost the race before the source is disposed at
            // method exit.
            linkedTokenSource.Cancel();
            
            return completedTask == plantingCompletedTask;
        }
    }
}
