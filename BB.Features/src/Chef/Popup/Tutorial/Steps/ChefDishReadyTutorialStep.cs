/*
 * Guides the player to tap the dish chosen for tutorial cooking while the menu is highlighted,
 * using sub-step 3 of the menu explanation overlay instead of an overlay of its own. A cancelled
 * token during the wait gives Cancelled. Otherwise the step sends the click analytics and the
 * "dish_ready" impression and reports success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
  internal class ChefDishReadyTutorialStep : IChefTutorialStep
  {
    /// <summary>
    /// The overlay content belongs to the menu explanation step; the categories and sets step shows
    /// sub-step 2 of the same parent.
    /// </summary>
    private const ChefTutorialStepId ParentStepId = ChefTutorialStepId.ShowMenuExplanation;
    private const int DishReadySubStepId = 3;

    private readonly IChefViewsProvider _viewsProvider;
    private readonly ChefSession _chefSession;
    private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
    private readonly IChefAnalytics _chefAnalytics;

    public ChefDishReadyTutorialStep(IChefViewsProvider viewsProvider, ChefSession chefSession,
      IChefTutorialImpressionCommand tutorialImpressionCommand, IChefAnalytics chefAnalytics)
    {
      _viewsProvider = viewsProvider;
      _chefSession = chefSession;
      _tutorialImpressionCommand = tutorialImpressionCommand;
      _chefAnalytics = chefAnalytics;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.DishReady;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      // Only the dish id is kept, and it tells the menu which dish click ends the wait.
      int dishId = _chefSession.Restaurant.GetDishForTutorialCooking().Id;

      // The menu highlight is disposed as soon as the overlay call returns, whether it returns
      // after a click or after cancellation.
      using (_viewsProvider.Menu.HighlightMenu(context.DedicatedRenderer))
      {
        await context.Overlay.ShowStepWithAnimationAsync(
            ParentStepId,
            DishReadySubStepId,
            () => _viewsProvider.Menu.WaitForClickOnDishAsync(context.DedicatedRenderer, dishId, token),
            token
          );
      }

      // This check comes after the highlight is released, so a cancelled wait still clears it, and
      // before analytics, so no click is reported for a cancelled wait.
      if (token.IsCancellationRequested) return ChefTutorialStepResult.CreateCancelled();

      _chefAnalytics.SendTutorialMakeFirstDishStepDishClicked(_chefSession.Id);
      _tutorialImpressionCommand.Execute("dish_ready", token);

      return ChefTutorialStepResult.CreateSuccessful();
    }
  }
}
