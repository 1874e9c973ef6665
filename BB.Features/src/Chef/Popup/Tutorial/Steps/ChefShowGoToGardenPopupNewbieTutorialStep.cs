/*
 * Shows the newbie popup that links a garden ingredient of a tutorial dish to the garden. It finds
 * that ingredient in the ingredients bar and fades the screen in. It then highlights the
 * ingredient, the main page background and the garden button, and waits for a click on btn_garden
 * or btn_next. A garden pick runs the "finished" impression, navigates to the garden page and
 * returns Cancelled. The other pick runs "can_plant" and returns Successful, and each pick sends
 * its own analytics event.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
  internal class ChefShowGoToGardenPopupNewbieTutorialStep : IChefTutorialStep
  {
    private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
    private readonly ChefSession _chefSession;
    private readonly IChefViewsProvider _viewsProvider;
    private readonly IChefNavigationService _navigationService;
    private readonly IChefAnalytics _chefAnalytics;

    public ChefShowGoToGardenPopupNewbieTutorialStep(IChefTutorialImpressionCommand tutorialImpressionCommand,
      ChefSession chefSession, IChefViewsProvider viewsProvider, IChefNavigationService navigationService,
      IChefAnalytics chefAnalytics)
    {
      _tutorialImpressionCommand = tutorialImpressionCommand;
      _chefSession = chefSession;
      _viewsProvider = viewsProvider;
      _navigationService = navigationService;
      _chefAnalytics = chefAnalytics;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.ShowGoToGardenPopupNewbie;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      var dish = _chefSession.Restaurant.GetDishWithGardenIngredientForTutorial();
      // First throws InvalidOperationException if the returned dish has no garden ingredient.
      var gardenIngredient = dish.Ingredients.First(dishIngredient => dishIngredient.Ingredient.IsGarden).Ingredient;
      if (!_viewsProvider.IngredientsBar
        .TryGetIngredientView(gardenIngredient.Id, out var gardenIngredientView))
      {
        // A missing view fails the step before anything is faded or highlighted.
        return ChefTutorialStepResult.CreateFailed("Garden ingredient view couldn't be found in ingredient bar.");
      }

      return await ShowPopupAsync(gardenIngredientView, context, token);
    }

    private async Task<ChefTutorialStepResult> ShowPopupAsync(IChefIngredientKitchenView gardenIngredientView,
      IChefTutorialContext context, CancellationToken token)
    {
      bool shouldOpenGarden = false;

      context.FadeAnimator.FadeIn(0.8f, 500f);

      var nodesToHighlight = gardenIngredientView.Views.OfType<Monosyne.Scene.V3.AbstractNode>().ToArray();
      // The three highlight scopes are disposed in reverse order when the block is left, including
      // on the early Cancelled return.
      using (RenderNodeUtils.Highlight(context.DedicatedRenderer, nodesToHighlight))
      using (_viewsProvider.MainPageBackground.HighlightNodes(context.DedicatedRenderer))
      using (_viewsProvider.GardenButton.HighlightButton(context.DedicatedRenderer))
      {
        // This per-view tutorial highlight is separate from the render highlights above and is
        // turned off by its own call after the pick.
        gardenIngredientView.TurnOnTutorialHighlight();
        // Started before the overlay step, so the button waits exist before the popup appears. The
        // step awaits this task through the lambda, which stores the pick.
        var userPickTask = WaitForUserPickAsync(context.Overlay, token);

        await context.Overlay.ShowStepWithAnimationAsync(
          Id,
          async () => { shouldOpenGarden = await userPickTask; },
          token);

        // Checked before the flag is used, because WaitForUserPickAsync returns true whenever the
        // garden task finishes first, including through cancellation.
        if (token.IsCancellationRequested)
        {
          return ChefTutorialStepResult.CreateCancelled();
        }

        gardenIngredientView.TurnOffTutorialHighlight();
      }

      if (shouldOpenGarden)
      {
        _chefAnalytics.SendTutorialGardenIngredientGoPlantClicked(_chefSession.Id);

        var childViewContext = context.ViewContext.CreateChild();
        using (childViewContext)
        {
          var result =
            await _tutorialImpressionCommand.ExecuteAsync("finished",
              childViewContext,
              token);

          if (result.IsCancelled)
          {
            return ChefTutorialStepResult.CreateFailed("Finish tutorial impression failed");
          }
        }

        _navigationService.NavigateToPage(ChefPage.Garden);

        // Reports Cancelled rather than Successful after moving to the garden, so this path never
        // reports the step as completed. A cancelled impression just before it reports Failed and
        // skips the navigation.
        return ChefTutorialStepResult.CreateCancelled();
      }

      _chefAnalytics.SendTutorialGardenIngredientLaterClicked(_chefSession.Id);

      // Runs through Execute rather than ExecuteAsync, so unlike the "finished" impression, no
      // result is checked here.
      _tutorialImpressionCommand.Execute("can_plant", token);

      return ChefTutorialStepResult.CreateSuccessful();
    }

    private async Task<bool> WaitForUserPickAsync(IChefTutorialOverlayView overlayView, CancellationToken token)
    {
      var container = overlayView.GetStepContainer(Id, 1);
      var gardenButton = container.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_garden");
      var nextButton = container.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_next");

      using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
      {
        // Both waits use the linked token, so cancelling it after the first click stops the other
        // wait and leaves the caller's token alone.
        var gardenButtonTask = TaskUtils.FromEventSafe(
          subscribe: a => gardenButton.Clicked += a, unSubscribe: a => gardenButton.Clicked -= a,
          cancellationToken: linkedTokenSource.Token);
        var nextButtonTask = TaskUtils.FromEventSafe(
          subscribe: a => nextButton.Clicked += a, unSubscribe: a => nextButton.Clicked -= a,
          cancellationToken: linkedTokenSource.Token);

        var completedTask = await Task.WhenAny(gardenButtonTask, nextButtonTask);
        linkedTokenSource.Cancel();

        // Example: a click on btn_garden makes this true and leads to the navigation path, while a
        // click on btn_next makes it false and leads to the "can_plant" path.
        return (completedTask == gardenButtonTask);
      }
    }
  }
}
