/*
 * Runs the make-first-dish tutorial step, which takes the player from pressing Make on the dish
 * view to collecting the cooked dish. It fails at once if the session has a current dish that is
 * not ready to cook. Three waits are started before any interaction: the cook outcome
 * (ChefDataUpdated versus CookingFailed), overlay sub-step 1, and the CookingFlowEnded event. A
 * first Flow fades out, sends analytics, then waits for the Make click, for the overlay to be
 * shown and hidden, and for the cook outcome. A second Flow waits for the Collect click and the
 * end of the cooking flow.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class FamilyReunionMakeFirstDishTutorialStep : IChefTutorialStep
    {
        private const int MakeFirstDishStepId = 1;
        private const float FadeDuration = 500f;
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;

        public FamilyReunionMakeFirstDishTutorialStep(IChefViewsProvider viewsProvider, IChefAnalytics chefAnalytics, ChefEventAggregator eventAggregator, ChefSession chefSession)
        {
            _viewsProvider = viewsProvider;
            _chefAnalytics = chefAnalytics;
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.MakeDish;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            // A null current dish passes this check and the step continues.
            if (_chefSession.CurrentDish != null && !_chefSession.CurrentDish.ReadyToCook)
            {
                return ChefTutorialStepResult.CreateFailed($"Dish {_chefSession.CurrentDish.Id} isn't ready to cook");
            }

            return await ShowMakeFirstDishStepAsync(context, token);
        }

        private async Task<ChefTutorialStepResult> ShowMakeFirstDishStepAsync(IChefTutorialContext context, CancellationToken token)
        {
            // Started here, ahead of the Flow, so it is already waiting for the cook outcome
            // before the Make button can be clicked.
            var cookDataRequestedTask = WaitForCookDataRequestedAsync(token);
            var stepTask = context.Overlay.ShowStepAnimatedAsync(Id, MakeFirstDishStepId);
            // Created here, before the first Flow, but only awaited in the second one.
            var cookingFlowCompletedTask = TaskUtils.FromEventSafe(
                a => { _eventAggregator.CookingFlowEnded.Subscribe(a);  },
                a => { _eventAggregator.CookingFlowEnded.Unsubscribe(a);  },
                token);
            var cookShareView = _viewsProvider.CookCollectShareView;
            // Defaults to true and is overwritten only by the last task of the first Flow. A
            // cancelled Flow is handled by the cancellation check before this flag is read.
            var cookDataReceived = true;
            await new Flow(token, $"{nameof(ChefMakeFirstDishTutorialStep)}CookDishFlow")
                .WithVoid(() =>
                {
                    context.FadeAnimator.FadeOut(FadeDuration);
                })
                .WithVoid(() =>
                {    
                    _chefAnalytics.SendTutorialMakeFirstDishShowedImpression(_chefSession.Id);
                })
                .WithTask(() => WaitForMakeButtonClickedAsync(context, token))
                .WithTask(() => stepTask)
                .WithTask(() => context.Overlay.WaitForStateAsync(Id, MakeFirstDishStepId, "shown"))
                .WithTask(() => context.Overlay.HideStepAnimatedAsync(Id, MakeFirstDishStepId))
                .WithTask(async () => cookDataReceived = await cookDataRequestedTask)
                .Run();

            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            if (!cookDataReceived)
            {
                return ChefTutorialStepResult.CreateFailed("Dish cooking failed");
            }

            // The second Flow pairs the Collect click, which reports its analytics through the
            // callback, with the cookingFlowCompletedTask started earlier.
            await new Flow(token, $"{nameof(ChefMakeFirstDishTutorialStep)}CookingCompletedFlow")
                .WithTask(() => cookShareView.WaitForClickOnCollectButtonAsync(context.DedicatedRenderer, () => _chefAnalytics.SendTutorialFirstDishCollectClicked(_chefSession.Id), token))
                .WithTask(() => cookingFlowCompletedTask)
                .Run();
            return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
        }

        /// <summary>
        /// Returns true when ChefDataUpdated fires before CookingFailed. The linked source is
        /// cancelled afterwards to stop waiting on the other event.
        /// </summary>
        private async Task<bool> WaitForCookDataRequestedAsync(CancellationToken token)
        {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                var cookingCompleteTask = TypeExtensions.FromEventSafeAsync<ChefDataUpdatedEventMode>(
                    a => _eventAggregator.ChefDataUpdated.Subscribe(a),
                    a => _eventAggregator.ChefDataUpdated.Unsubscribe(a),
                    linkedTokenSource.Token);
                var cookingFailedTask = TaskUtils.FromEventSafe(
                    a => _eventAggregator.CookingFailed.Subscribe(a),
                    a => _eventAggregator.CookingFailed.Unsubscribe(a),
                    linkedTokenSource.Token);
                var finishedTask = await Task.WhenAny(cookingCompleteTask, cookingFailedTask);
                linkedTokenSource.Cancel();
                return finishedTask == cookingCompleteTask;
            }
        }

        /// <summary>
        /// Highlights the Make button only for as long as the click wait lasts; the click callback
        /// sends the make-dish analytics.
        /// </summary>
        private async Task WaitForMakeButtonClickedAsync(IChefTutorialContext context, CancellationToken token)
        {
            var dishView = _viewsProvider.DishView;
            using (dishView.HighlightMakeButton(context.DedicatedRenderer))
            {
                await dishView.WaitForClickOnMakeButtonAsync(() => _chefAnalytics.SendTutorialMakeDishClicked(_chefSession.Id), token);
            }
        }
    }
}
