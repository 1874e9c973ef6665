/*
 * Runs the interactive water-garden tutorial step, in which the player presses the water button
 * and the garden service must report a result. While the watering nodes and the first garden spot
 * are highlighted, a Flow sends the analytics impression, shows overlay sub-step 1 and blinks the
 * water button. It then waits for the click, and after that for either the Watered or the
 * WateringFailed event. On success it fades out, waits for the field's watering animation and
 * hides the overlay step, all together.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefWaterGardenTutorialStep : IChefTutorialStep
    {
        private const float FadeDuration = 500f;
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IChefGardenService _gardenService;

        public ChefWaterGardenTutorialStep(IChefViewsProvider viewsProvider, IChefAnalytics chefAnalytics, ChefSession chefSession, IChefGardenService gardenService)
        {
            _viewsProvider = viewsProvider;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _gardenService = gardenService;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.WaterGarden;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // Guard: the step fails at once, before anything is highlighted, if the garden is not
            // ready for watering or auto-watering is enabled.
            if (!_chefSession.GardenStatus.IsReadyForWatering || _chefSession.GardenWatering.IsAutoWateringEnabled)
            {
                return ChefTutorialStepResult.CreateFailed("Garden watering unavailable");
            }

            var gardenWatering = _viewsProvider.GardenWatering;
            var gardenField = _viewsProvider.GardenField;
            // Set only by the last Flow task, so it stays false if the Flow is cancelled earlier.
            // That is why cancellation is checked before this flag is read.
            var wateringCompleted = false;
            using (gardenWatering.HighlightNodes(context.DedicatedRenderer))
            using (gardenField.HighlightFirstSpot(context.DedicatedRenderer))
            {
                await new Flow(token, $"{nameof(ChefWaterGardenTutorialStep)}")
                    .WithVoid(() => _chefAnalytics.SendTutorialWaterGardenShowedImpression(_chefSession.Id))
                    .WithTask(() => context.Overlay.ShowStepAnimatedAsync(Id, 1))
                    .WithVoid(gardenWatering.BlinkWaterButton)
                    .WithTask(() => gardenWatering.WaitForClickOnWaterButtonAsync(context.DedicatedRenderer, token))
                    .WithTask(async () => wateringCompleted = await WaitForWateringResultReceivedAsync(token))
                    .Run();
            }

            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            if (!wateringCompleted)
            {
                return ChefTutorialStepResult.CreateFailed("Watering failed");
            }

            // The fade, the field's watering animation and the hiding of sub-step 1 run
            // concurrently, and the step waits for all three.
            await Task.WhenAll(
                context.FadeAnimator.FadeOutAsync(FadeDuration),
                gardenField.WaitForWateringAnimationFinishedAsync(),
                context.Overlay.HideStepAnimatedAsync(Id, 1));

            // Task.WhenAll is not given the token, so cancellation is checked again after it.
            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }

        /// <summary>
        /// Returns true only when the task waiting on Watered is the first of the two to finish.
        /// The caller reads this result only after checking cancellation.
        /// </summary>
        private async Task<bool> WaitForWateringResultReceivedAsync(CancellationToken token)
        {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                var wateringCompletedTask = TypeExtensions.FromEventSafeAsync<ChefGardenWateringResult>(
                    a => _gardenService.Watered += a,
                    a => _gardenService.Watered -= a,
                    linkedTokenSource.Token);
                var wateringFailedTask = TaskUtils.FromEventSafe(
                    a => _gardenService.WateringFailed += a,
                    a => _gardenService.WateringFailed -= a,
                    linkedTokenSource.Token);
                var finishedTask = await Task.WhenAny(wateringCompletedTask, wateringFailedTask);
                // Cancelling the linked source ends the wait on whichever event did not fire,
                // without cancelling the caller's token.
                linkedTokenSource.Cancel();
                return finishedTask == wateringCompletedTask;
            }
        }
    }
}
