/*
 * Opens the ingredient info popup for the ShowIngredientPopupAskForIngredientExplanation step.
 * First it makes sure the kitchen shows the tutorial dish with a tradable ingredient. It runs the
 * same page branching as the dish-opening base flow: a click event from the main page, a dish
 * switch in the kitchen, or session state plus navigation from elsewhere. Then it checks for
 * cancellation. Then it requests the popup for the dish's last tradable ingredient and waits for
 * the popup to open. Unlike the base flow, it reads the dish once into a local, so every step uses
 * the same instance.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    internal partial class OpenIngredientPopupTutorialStepInitializer : IChefTutorialStepInitializer
    {
        /// <summary>
        /// Injected services for raising dish and popup requests, reading and changing the page,
        /// and the session's current dish.
        /// </summary>
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefSession _chefSession;

        public OpenIngredientPopupTutorialStepInitializer(
            ChefEventAggregator eventAggregator,
            IChefNavigationHolder navigationHolder,
            ChefSession chefSession,
            IChefNavigationService navigationService)
        {
            _eventAggregator = eventAggregator;
            _navigationHolder = navigationHolder;
            _chefSession = chefSession;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Returns false for any other step or when cancellation is seen at either check. Otherwise
        /// it returns true after the popup has opened.
        /// </summary>
        public async Task<bool> InitializeAsync(ChefTutorialStepId step, CancellationToken token)
        {
            if (step != ChefTutorialStepId.ShowIngredientPopupAskForIngredientExplanation)
            {
                return false;
            }

            // Read once, so the comparisons, click events and ingredient lookup below all use this
            // one value.
            DishModel dish = _chefSession.Restaurant.GetDishWithTradableIngredientForTutorial();

            // From the main page, the dish is opened through a room-tip click and the method waits
            // for the kitchen.
            if (_navigationHolder.CurrentPage == ChefPage.Main)
            {
                var clickedEvent = new DishClickedEvent(dish, ChefDishOpenSource.RoomTip);
                _eventAggregator.DishChangeRequested.Raise(clickedEvent);

                await WaitForKitchenOpenedAsync(token);
            }
            else if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                // The outer check skips the wait for the bar when the right dish is already shown.
                // The inner check repeats the comparison after the bar settles, in case the shown
                // dish changed meanwhile.
                if (_chefSession.CurrentDish != dish)
                {
                    await WaitForIngredientBarReadyAsync(token);
                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }

                    if (_chefSession.CurrentDish != dish)
                    {
                        // The update wait starts before the event is raised, so an update fired
                        // during Raise is not missed.
                        var dishChangeTask = WaitForIngredientBarUpdatedAsync(token);

                        var clickedEvent = new DishClickedEvent(dish, ChefDishOpenSource.RoomTip);
                        _eventAggregator.DishChangeRequested.Raise(clickedEvent);

                        await dishChangeTask;
                    }
                }
            }
            else
            {
                // On another defined page, the session is pointed at the dish and the kitchen is
                // opened by navigation. With no page defined, the method only waits.
                if (_navigationHolder.IsCurrentPageDefined)
                {
                    _chefSession.CurrentDish = dish;
                    _chefSession.DishSource = ChefDishOpenSource.MainMenu;
                    _navigationService.NavigateToPage(ChefPage.Kitchen);
                }

                await Task.WhenAll(WaitForMainPageOpenedAsync(token), WaitForIngredientBarReadyAsync(token));
            }

            // Checked before the popup is requested, so a cancelled run raises no popup event.
            if (token.IsCancellationRequested)
            {
                return false;
            }

            // Takes the last ingredient whose Ingredient is tradable. Enumerable.Last throws if
            // the dish has no tradable ingredient.
            var ingredientId =
                dish.Ingredients
                    .Last(i => i.Ingredient.IsTradable)
                    .Ingredient.Id;
            // The popup is requested by ingredient id through the event aggregator, and the method
            // then waits for it to open before reporting success.
            _eventAggregator.IngredientInfoPopupRequested.Raise(ingredientId);

            await WaitForIngredientPopupOpenedAsync(token);

            return true;
        }
    }
}
