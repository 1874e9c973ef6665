/*
 * Runs the dish-ready tutorial step. It looks up the dish chosen for tutorial cooking, highlights
 * the menu and shows the overlay until the player clicks that dish. The overlay content used here
 * belongs to the menu explanation step, sub-step 3, rather than to this step's own id. Only after
 * a click that was not cancelled does it send the dish-clicked analytics event and the dish_ready
 * impression.
 */
#nullable enable
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class FamilyReunionDishReadyTutorialStep : IChefTutorialStep
    {
        /// <summary>
        /// Together with ParentStepId, this selects the overlay sub-step that this step displays;
        /// Id itself is not passed to the overlay.
        /// </summary>
        private const int DishReadySubStepId = 3;
        private const ChefTutorialStepId ParentStepId = ChefTutorialStepId.ShowMenuExplanation;
        private readonly IChefViewsProvider _viewsProvider;
        private readonly ChefSession _chefSession;
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IChefAnalytics _chefAnalytics;

        public FamilyReunionDishReadyTutorialStep(IChefViewsProvider viewsProvider, ChefSession chefSession, IChefTutorialImpressionCommand tutorialImpressionCommand, IChefAnalytics chefAnalytics)
        {
            _viewsProvider = viewsProvider;
            _chefSession = chefSession;
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _chefAnalytics = chefAnalytics;
        }

        public ChefTutorialStepId Id => ChefTutorialStepId.DishReady;

        public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
        {
            var dishId = _chefSession.Restaurant.GetDishForTutorialCooking().Id;
            using (_viewsProvider.Menu.HighlightMenu(context.DedicatedRenderer))
            {
                // The click wait is passed as a delegate, and the menu highlight stays in place
                // until the overlay call returns.
                await context.Overlay.ShowStepWithAnimationAsync(ParentStepId, DishReadySubStepId, () => _viewsProvider.Menu.WaitForClickOnDishAsync(context.DedicatedRenderer, dishId, token), token);
            }

            if (token.IsCancellationRequested)
            {
                return ChefTutorialStepResult.CreateCancelled();
            }

            _chefAnalytics.SendTutorialMakeFirstDishStepDishClicked(_chefSession.Id);
            _tutorialImpressionCommand.Execute("dish_ready", token);
            return ChefTutorialStepResult.CreateSuccessful();
        }
    }
}
