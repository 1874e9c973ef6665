/*
 * Brings the kitchen up on a dish chosen by a subclass before a tutorial step runs. The subclass
 * supplies the accepted steps and the dish. InitializeAsync branches on the current page. From the
 * main page it raises a dish-click request and waits for the kitchen. In the kitchen it switches
 * dishes only if the one shown differs. From any other page it writes the dish into the session
 * and navigates there directly.
 */
using System.Collections.Generic;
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
    abstract internal partial class OpenDishTutorialStepInitializer : IChefTutorialStepInitializer
    {
        /// <summary>
        /// Shared services used to read the current page, request a dish change and navigate; they
        /// are held privately, so subclasses keep their own references.
        /// </summary>
        private readonly ChefSession _chefSession;
        private readonly IChefNavigationService _navigationService;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _chefEventAggregator;

        protected OpenDishTutorialStepInitializer(
            ChefSession chefSession,
            IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder,
            ChefEventAggregator chefEventAggregator)
        {
            _chefSession = chefSession;
            _navigationService = navigationService;
            _navigationHolder = navigationHolder;
            _chefEventAggregator = chefEventAggregator;
        }

        /// <summary>
        /// Steps this initializer accepts; any other step makes InitializeAsync return false at
        /// once.
        /// </summary>
        protected abstract IReadOnlyList<ChefTutorialStepId> SupportedSteps { get; }
        /// <summary>
        /// Read anew on each access, so the dish is looked up again at every point where
        /// InitializeAsync uses it.
        /// </summary>
        protected abstract DishModel Dish { get; }

        /// <summary>
        /// Returns false for unsupported steps, and in the kitchen branch when cancellation is seen
        /// after the ingredient bar is ready. Otherwise it returns true once the awaited page or
        /// bar state is reached.
        /// </summary>
        public async Task<bool> InitializeAsync(ChefTutorialStepId step, CancellationToken token)
        {
            if (!SupportedSteps.Contains(step))
            {
                return false;
            }

            // From the main page, the dish is opened the same way a click would open it, tagged as
            // a room tip, and then the method waits for the kitchen.
            if (_navigationHolder.CurrentPage == ChefPage.Main)
            {
                var clickedEvent = new DishClickedEvent(Dish, ChefDishOpenSource.RoomTip);
                _chefEventAggregator.DishChangeRequested.Raise(clickedEvent);

                await WaitForKitchenOpenedAsync(token);
            }
            else if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                // The bar must be ready before the shown dish is compared, so the comparison sees
                // the settled state.
                await WaitForIngredientBarReadyAsync(token);
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                // The method skips the switch when the kitchen already shows the target dish,
                // because the update it would wait for might never come.
                if (_chefSession.CurrentDish != Dish)
                {
                    // The wait starts before the event is raised. If the bar updates during Raise
                    // itself, the update is still caught.
                    var dishChangeTask = WaitForIngredientBarUpdatedAsync(token);

                    var clickedEvent = new DishClickedEvent(Dish, ChefDishOpenSource.RoomTip);
                    _chefEventAggregator.DishChangeRequested.Raise(clickedEvent);

                    await dishChangeTask;
                }
            }
            else
            {
                // Neither main nor kitchen. If a page is defined, the dish is written straight
                // into the session and the kitchen is opened through navigation instead of a click
                // event. If no page is defined, nothing is changed and the method only waits.
                if (_navigationHolder.IsCurrentPageDefined)
                {
                    _chefSession.CurrentDish = Dish;
                    _chefSession.DishSource = ChefDishOpenSource.MainMenu;
                    _navigationService.NavigateToPage(ChefPage.Kitchen);
                }

                // Both waits run at once, and the method continues when both finish.
                await Task.WhenAll(
                    WaitForMainPageOpenedAsync(token),
                    WaitForIngredientBarReadyAsync(token));
            }

            return true;
        }
    }
}
