/*
 * Introduces garden ingredients. It takes the restaurant's tutorial dish, finds its first garden
 * ingredient and that ingredient's view in the ingredients bar, and waits for the cooking flow. It
 * then fades the scene, places overlay sub-step 1 over the ingredient and highlights it while a
 * navigable overlay step is shown. A missing view gives a failed result before anything is shown;
 * otherwise the result depends on the token.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Domain.Sessions;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowGardenIngredientsExplanationTutorialStep : IChefTutorialStep
    {
        private readonly IChefViewsProvider _viewsProvider;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly NavigationStack _navigationStack;
        private readonly ChefSession _chefSession;
        private readonly IChefCookingFlowManager _cookingFlowManager;
        private readonly IChefAnalytics _chefAnalytics;

        public ChefShowGardenIngredientsExplanationTutorialStep(
            IChefViewsProvider viewsProvider,
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            NavigationStack navigationStack,
            ChefSession chefSession,
            IChefCookingFlowManager cookingFlowManager, 
            IChefAnalytics chefAnalytics)
        {
            _viewsProvider = viewsProvider;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _navigationStack = navigationStack;
            _chefSession = chefSession;
            _cookingFlowManager = cookingFlowManager;
            _chefAnalytics = chefAnalytics;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.ShowGardenIngredientsExplanation;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            var tutorialDish = _chefSession.Restaurant.GetDishWithGardenIngredientForTutorial();
            // First throws InvalidOperationException if the tutorial dish has no garden
            // ingredient; when there are several, only the first is used.
            var ingredient = tutorialDish.Ingredients.First(dishIngredient => dishIngredient.Ingredient.IsGarden).Ingredient;
            // Failing here returns before any impression, analytics or UI work.
            if (!_viewsProvider.IngredientsBar.TryGetIngredientView(ingredient.Id, out var gardenIngredientView))
            {
                return ChefTutorialStepResult.CreateFailed("Garden ingredient view couldn't be found in ingredient bar.");
            }
            
            // The cooking-flow wait comes first, so the explanation starts only after WaitAsync
            // completes.
            await new Flow(token, "ChefShowGardenIngredientsExplanationTutorialStepFlow")
                .WithTask(() => _cookingFlowManager.WaitAsync())
                .WithTask(() => ShowGardenIngredientAsync(gardenIngredientView, context, token))
                .Run();

            return token.IsCancellationRequested
                ? ChefTutorialStepResult.CreateCancelled()
                : ChefTutorialStepResult.CreateSuccessful();
        }

        private async Task ShowGardenIngredientAsync(IChefIngredientKitchenView gardenIngredientView, IChefTutorialContext context, CancellationToken token)
        {
            _tutorialImpressionCommand.Execute("garden_ingredients", token);
            _chefAnalytics.SendTutorialGardenIngredientIntroductionShowedImpression(_chefSession.Id);

            // FadeIn is called with 0.8f and 500f, and it is reversed only by FadeOutAsync at the
            // end of the highlight scope.
            context.FadeAnimator.FadeIn(0.8f, 500f);

            var overlayStepContainer = context.Overlay.GetStepContainer(Id, subStep: 1);
            // Converts the content position into the space of the container's parent, so sub-step
            // 1 sits at the ingredient view.
            overlayStepContainer.TransformModel.Position = gardenIngredientView.Content.CalculateRelativePosition(overlayStepContainer.Parent);

            // Only views that are AbstractNode instances are highlighted; OfType drops the rest.
            var scrollContentViews = gardenIngredientView.Views.OfType<Monosyne.Scene.V3.AbstractNode>().ToArray();
            using (context.DedicatedRenderer.Highlight(scrollContentViews))
            {
                await context.Overlay.ShowStepAsync(Id, _navigationStack, token);

                // On cancellation the method returns before FadeOutAsync, so the fade-out runs
                // only after an uncancelled overlay step.
                if (token.IsCancellationRequested)
                    return;
                
                await context.FadeAnimator.FadeOutAsync(500f);
            }
        }
    }
}
