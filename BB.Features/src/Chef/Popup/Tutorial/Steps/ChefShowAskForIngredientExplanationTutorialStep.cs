/*
 * Points the player at a tradable ingredient in the ingredients bar. It picks the tutorial dish
 * that has one and finds that ingredient's view. It then moves this step's overlay container onto
 * the view and highlights the view while the step is shown. The "can_ask_friend" impression runs
 * only after a step that wasn't cancelled.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
  internal class ChefShowAskForIngredientExplanationTutorialStep : IChefTutorialStep
  {
    private readonly NavigationStack _navigationStack;
    private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
    private readonly ChefSession _chefSession;
    private readonly IChefViewsProvider _viewsProvider;
    private readonly IChefAnalytics _chefAnalytics;

    public ChefShowAskForIngredientExplanationTutorialStep(NavigationStack navigationStack,
      IChefTutorialImpressionCommand tutorialImpressionCommand,
      ChefSession chefSession,
      IChefViewsProvider viewsProvider, IChefAnalytics chefAnalytics)
    {
      _navigationStack = navigationStack;
      _tutorialImpressionCommand = tutorialImpressionCommand;
      _chefSession = chefSession;
      _viewsProvider = viewsProvider;
      _chefAnalytics = chefAnalytics;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.ShowAskForIngredientExplanation;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      // Sent before any lookup, so it goes out even when the step then fails.
      _chefAnalytics.SendTutorialMissingIngredientsRequestKitchenImpression(_chefSession.Id);

      var dish = _chefSession.Restaurant.GetDishWithTradableIngredientForTutorial();
      // Takes the last tradable ingredient of the dish, and Last throws InvalidOperationException
      // if the dish has none.
      var tradableIngredient = dish.Ingredients.Last(i => i.Ingredient.IsTradable).Ingredient;
      if (!_viewsProvider.IngredientsBar
        .TryGetIngredientView(tradableIngredient.Id, out var ingredientKitchenView))
      {
        return ChefTutorialStepResult.CreateFailed(
          "Tradable ingredient view couldn't be found in ingredient bar.");
      }

      await HighlightTradableIngredientAsync(ingredientKitchenView, context, token);

      if (token.IsCancellationRequested)
      {
        return ChefTutorialStepResult.CreateCancelled();
      }

      _tutorialImpressionCommand.Execute("can_ask_friend", token);
      return ChefTutorialStepResult.CreateSuccessful();
    }

    private async Task HighlightTradableIngredientAsync(IChefIngredientKitchenView ingredientView,
      IChefTutorialContext context, CancellationToken token)
    {
      var container = context.Overlay.GetStepContainer(Id, 1);
      // Places the overlay container at the ingredient's position, expressed in the coordinate
      // space of the container's parent, so the tip lines up with that ingredient.
      container.TransformModel.Position = ingredientView.Content.CalculateRelativePosition(container.Parent);
      // Only the views that are scene nodes are highlighted, and OfType skips any others.
      var ingredientViewNodes = ingredientView.Views.OfType<Monosyne.Scene.V3.AbstractNode>().ToArray();
      // The highlight is disposed when the overlay step returns, whether or not it was cancelled.
      using (RenderNodeUtils.Highlight(context.DedicatedRenderer, ingredientViewNodes))
      {
        await context.Overlay.ShowStepAsync(Id, _navigationStack, token);
      }
    }
  }
}
