/*
 * Shows the finishing popup for returning players, which has a garden button and a next button,
 * and waits for one of them to be clicked. After the "finished" impression in a child view
 * context, it either navigates to the garden page or, for the next button, asks for the mission
 * tooltip. The button wait is started before the overlay step and handed to it as the lambda it
 * awaits. That lambda stores the pick in a local flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
  internal class ChefShowAllSetPopupOldTutorialStep : IChefTutorialStep
  {
    private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
    private readonly IChefNavigationService _navigationService;
    private readonly IChefAnalytics _chefAnalytics;
    private readonly ChefEventAggregator _eventAggregator;
    private readonly Domain.Sessions.ChefSession _chefSession;

    public ChefShowAllSetPopupOldTutorialStep(IChefTutorialImpressionCommand tutorialImpressionCommand,
      IChefNavigationService navigationService, Domain.Sessions.ChefSession chefSession,
      IChefAnalytics chefAnalytics, ChefEventAggregator eventAggregator)
    {
      _tutorialImpressionCommand = tutorialImpressionCommand;
      _navigationService = navigationService;
      _chefSession = chefSession;
      _chefAnalytics = chefAnalytics;
      _eventAggregator = eventAggregator;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.ShowFinishPopupOld;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      bool shouldOpenGarden = false;

      // Started before the step is shown, so the buttons are looked up and their waits are created
      // before the popup appears.
      var userPickTask = WaitForUserPickAsync(context.Overlay, token);

      await context.Overlay.ShowStepWithAnimationAsync(
        Id,
        async () => { shouldOpenGarden = await userPickTask; },
        token);

      // The flag is read only after this check, so a cancellation seen here never leads to
      // navigation.
      if (token.IsCancellationRequested) return ChefTutorialStepResult.CreateCancelled();

      var childViewContext = context.ViewContext.CreateChild();
      using (childViewContext)
      {
        var result =
          await _tutorialImpressionCommand.ExecuteAsync("finished",
            childViewContext,
            token);

        // A cancelled impression fails the step before any navigation, tooltip or analytics.
        if (result.IsCancelled)
        {
          return ChefTutorialStepResult.CreateFailed("Finish tutorial impression failed");
        }
      }

      if (shouldOpenGarden)
      {
        _navigationService.NavigateToPage(ChefPage.Garden);
      }
      else
      {
        _eventAggregator.ShowFeatureAreaMissionTooltipRequested.Raise();
      }

      // Sent for both picks, so the event doesn't tell which button was pressed.
      _chefAnalytics.SendTutorialOldUserFinishPopupAnyButtonClicked(_chefSession.Id);

      return ChefTutorialStepResult.CreateSuccessful();
    }

    private async Task<bool> WaitForUserPickAsync(IChefTutorialOverlayView overlayView, CancellationToken token)
    {
      // Both buttons are looked up in container 1 of this step's overlay.
      var container = overlayView.GetStepContainer(Id, 1);
      var gardenButton = container.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_garden");
      var nextButton = container.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_next");

      using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
      {
        var gardenButtonTask = TaskUtils.FromEventSafe(
         subscribe: a => gardenButton.Clicked += a,
         unSubscribe: a => gardenButton.Clicked -= a,
         cancellationToken: linkedTokenSource.Token
        );

        var nextButtonTask = TaskUtils.FromEventSafe(
           subscribe: a => nextButton.Clicked += a,
           unSubscribe: a => nextButton.Clicked -= a,
           cancellationToken: linkedTokenSource.Token
        );

        // Example: a click on btn_next finishes nextButtonTask first, so the method returns false.
        // If the garden task finishes first for any reason, cancellation included, it returns
        // true, which is why RunAsync checks the token before using the result.
        var completedTask = await Task.WhenAny(gardenButtonTask, nextButtonTask);
        // Cancelling the linked source stops the losing wait and leaves the caller's token
        // untouched.
        linkedTokenSource.Cancel();

        return (completedTask == gardenButtonTask);
      }
    }
  }
}
