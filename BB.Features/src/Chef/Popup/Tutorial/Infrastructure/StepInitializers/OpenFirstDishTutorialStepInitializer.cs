/*
 * Supplies the base dish-opening flow with the MakeDish step and the restaurant's tutorial cooking
 * dish. The navigation, event raising and waiting all come from the base class.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using DishModel = BB.Features.Chef.Domain.Models.DishModel;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    internal class OpenFirstDishTutorialStepInitializer : OpenDishTutorialStepInitializer
    {
        private readonly ChefSession _chefSession;
        /// <summary>
        /// MakeDish is the only step accepted; any other step falls through to the base's early
        /// false.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.MakeDish
        };

        public OpenFirstDishTutorialStepInitializer(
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
        /// This dish comes from GetDishForTutorialCooking, not from the first-category, first-dish
        /// index the MakeDish applier uses. It is re-read on every access by the base.
        /// </summary>
        protected override DishModel Dish
        {
            get { return _chefSession.Restaurant.GetDishForTutorialCooking(); }
        }
    }
}
