/*
 * Drives the tutorial's first cooking in two flows. In the first flow the player presses Make, the
 * overlay step is shown and hidden, and the step waits for ChefDataUpdated or CookingFailed. In
 * the second flow it waits for the collect click on the cook share view and for CookingFlowEnded.
 * Cancellation after either flow gives Cancelled, and a CookingFailed outcome gives Failed. The
 * event waits and the overlay animation are started before the flows are built, and the flows
 * await them later.
 */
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
  internal class ChefMakeFirstDishTutorialStep : IChefTutorialStep
  {
    private const int MakeFirstDishStepId = 1;

    private readonly IChefViewsProvider _viewsProvider;
    private readonly IChefAnalytics _chefAnalytics;
    private readonly ChefEventAggregator _eventAggregator;
    private readonly ChefSession _chefSession;

    public ChefMakeFirstDishTutorialStep(IChefViewsProvider viewsProvider, IChefAnalytics chefAnalytics,
      ChefEventAggregator eventAggregator, ChefSession chefSession)
    {
      _viewsProvider = viewsProvider;
      _chefAnalytics = chefAnalytics;
      _eventAggregator = eventAggregator;
      _chefSession = chefSession;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.MakeDish;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      // A current dish that exists but isn't ready to cook fails the step at once, while a null
      // current dish passes this check and goes on to the flows.
      if (_chefSession.CurrentDish != null && !_chefSession.CurrentDish.ReadyToCook)
      {
        return ChefTutorialStepResult.CreateFailed($"Dish {_chefSession.CurrentDish.Id} isn't ready to cook");
      }

      return await ShowMakeFirstDishStepAsync(context, token);
    }

    private async Task<ChefTutorialStepResult> ShowMakeFirstDishStepAsync(IChefTutorialContext context,
      CancellationToken token)
    {
      // Called before the flow is built, so the waits on ChefDataUpdated and CookingFailed are
      // created while the player is still pressing Make, not only when the flow reaches its last
      // step.
      var cookDataRequestedTask = WaitForCookDataRequestedAsync(token);

      // The show animation starts here, but the flow awaits it only after the Make click.
      var stepTask = context.Overlay.ShowStepAnimatedAsync(Id, MakeFirstDishStepId);
      // Also created before both flows, so CookingFlowEnded is waited on from the start rather
      // than from the second flow.
      var cookingFlowCompletedTask =
        TaskUtils.FromEventSafe(
            subscribe: a => _eventAggregator.CookingFlowEnded.Subscribe(a),
            unSubscribe: a => _eventAggregator.CookingFlowEnded.Unsubscribe(a),
            cancellationToken: token);
      var cookShareView = _viewsProvider.CookCollectShareView;

      // Starts as true so that only a finished cook-data wait can turn it false. If the last flow
      // step never runs, the flag stays true and only the cancellation check decides the result.
      var cookDataReceived = true;

      var cookDishFlow = new Flow(token, "ChefMakeFirstDishTutorialStepCookDishFlow")
        .WithVoid(() => context.FadeAnimator.FadeOut(500))
        .WithVoid(() => _chefAnalytics.SendTutorialMakeFirstDishShowedImpression(_chefSession.Id))
        .WithTask(() => WaitForMakeButtonClickedAsync(context, token))
        .WithTask(() => stepTask)
        .WithTask(() => context.Overlay.WaitForStateAsync(Id, MakeFirstDishStepId, "shown"))
        .WithTask(() => context.Overlay.HideStepAnimatedAsync(Id, MakeFirstDishStepId))
        .WithTask(async () => cookDataReceived = await cookDataRequestedTask);

      await cookDishFlow.Run();

      if (token.IsCancellationRequested)
      {
        return ChefTutorialStepResult.CreateCancelled();
      }

      // Example: CookingFailed raised before ChefDataUpdated makes the wait return false, and the
      // step fails here.
      if (cookDataReceived == false)
      {
        return ChefTutorialStepResult.CreateFailed("Dish cooking failed");
      }

      var cookingCompletedFlow = new Flow(token, "ChefMakeFirstDishTutorialStepCookingCompletedFlow")
        .WithTask(() =>
          cookShareView.WaitForClickOnCollectButtonAsync(
            context.DedicatedRenderer, () => _chefAnalytics.SendTutorialFirstDishCollectClicked(_chefSession.Id),
            token))
        .WithTask(() => cookingFlowCompletedTask);

      await cookingCompletedFlow.Run();

      return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
    }

    private async Task<bool> WaitForCookDataRequestedAsync(CancellationToken token)
    {
      // The linked source lets this method stop its own two waits without cancelling the caller's
      // token.
      using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
      {
        var cookingCompleteTask = TypeExtensions.FromEventSafeAsync<ChefDataUpdatedEventMode>(
          a => _eventAggregator.ChefDataUpdated.Subscribe(a),
          a => _eventAggregator.ChefDataUpdated.Unsubscribe(a),
          linkedTokenSource.Token);
        var cookingFailedTask = TaskUtils.FromEventSafe(
          subscribe: a => _eventAggregator.CookingFailed.Subscribe(a),
          unSubscribe: a => _eventAggregator.CookingFailed.Unsubscribe(a),
          cancellationToken: linkedTokenSource.Token);

        var completedTask = await Task.WhenAny(cookingCompleteTask, cookingFailedTask);
        // Cancels the wait that lost the race, since WhenAny has already picked the first task to
        // finish.
        linkedTokenSource.Cancel();

        // True only when the ChefDataUpdated task finished first, and any other first finisher
        // gives false.
        return (completedTask == cookingCompleteTask);
      }
    }

    private async Task WaitForMakeButtonClickedAsync(IChefTutorialContext context, CancellationToken token)
    {
      var dishView = _viewsProvider.DishView;
      // The Make button stays highlighted until the click wait returns, and the disposal also runs
      // on cancellation.
      using (dishView.HighlightMakeButton(context.DedicatedRenderer))
      {
        await dishView.WaitForClickOnMakeButtonAsync(
          () => _chefAnalytics.SendTutorialMakeDishClicked(_chefSession.Id), token);
      }
    }
  }
}
