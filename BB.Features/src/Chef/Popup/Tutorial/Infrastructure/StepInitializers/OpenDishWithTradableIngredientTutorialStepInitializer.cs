/*
 * Supplies the base dish-opening flow with the ShowAskForIngredientExplanation step and the
 * restaurant's tutorial dish that has a tradable ingredient. All navigation and waiting is
 * inherited.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using DishModel = BB.Features.Chef.Domain.Models.DishModel;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    internal class OpenDishWithTradableIngredientTutorialStepInitializer : OpenDishTutorialStepInitializer
    {
        /// <summary>
        /// A separate reference to the same session, because the base class keeps its own copy
        /// private.
        /// </summary>
        private readonly ChefSession _chefSession;
        /// <summary>
        /// Only the first ask-for-ingredient step is accepted here; the popup step has its own
        /// initializer.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.ShowAskForIngredientExplanation
        };

        public OpenDishWithTradableIngredientTutorialStepInitializer(
            ChefSession chefSession,
            IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder,
            ChefEventAggregator chefEventAggregator) : base(chefSession, navigationService, navigationHolder, chefEventAggregator)
        {
            _chefSession = chefSession;
        }

        protected override IReadOnlyList<ChefTutorialStepId> SupportedSteps
        {
            get { return _supportedSteps; }
        }

        /// <summary>
        /// The dish is looked up each time the base reads it, so every comparison and click event
        /// uses whatever the restaurant returns at that moment.
        /// </summary>
        protected override DishModel Dish
        {
            get { return _chefSession.Restaurant.GetDishWithTradableIngredientForTutorial(); }
        }
    }
}
