/*
 * Handles only the ShowGoToGardenPopupNewbie step. It puts the restaurant's tutorial dish with a
 * garden ingredient into the session as the current dish and reports the kitchen page as the one
 * to show. Any other step is declined with Undefined and false.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers
{
    internal class OpenGardenDishTutorialStepApplier : IChefTutorialStepApplier
    {
        private readonly ChefSession _chefSession;
        /// <summary>
        /// Kept as a list to match the other appliers, even though it holds one step.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.ShowGoToGardenPopupNewbie,
        };

        public OpenGardenDishTutorialStepApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
        }

        public bool TryApply(ChefTutorialStepId step, out ChefPage page)
        {
            if (!_supportedSteps.Contains(step))
            {
                page = ChefPage.Undefined;
                return false;
            }
            
            // The session is changed only after the step is accepted, so declined steps have no
            // side effects.
            DishModel dish = _chefSession.Restaurant.GetDishWithGardenIngredientForTutorial();

            _chefSession.CurrentDish = dish;
            _chefSession.DishSource = ChefDishOpenSource.MainMenu;

            // The caller gets Kitchen back; this applier does not open the page itself.
            page = ChefPage.Kitchen;
            return true;
        }
    }
}
