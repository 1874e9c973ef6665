/*
 * Maps the two ask-for-ingredient tutorial steps to the kitchen page. Before that, it sets the
 * session's current dish to the restaurant's tutorial dish with a tradable ingredient. It only
 * writes session state and reports a page; it does not navigate.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers
{
    internal class OpenDishWithTradableIngredientTutorialStepApplier : IChefTutorialStepApplier
    {
        private readonly ChefSession _chefSession;

        /// <summary>
        /// Both ask-for-ingredient steps need the same dish open, so one applier serves both.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.ShowAskForIngredientExplanation,
            ChefTutorialStepId.ShowIngredientPopupAskForIngredientExplanation
        };

        public OpenDishWithTradableIngredientTutorialStepApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
        }

        public bool TryApply(ChefTutorialStepId step, out ChefPage page)
        {
            // For a step outside the list, it reports Undefined and false and leaves the session
            // untouched, so another applier can take the step.
            if (!_supportedSteps.Contains(step))
            {
                page = ChefPage.Undefined;
                return false;
            }
            
            // The dish is stored on the shared session before the page is returned. Whoever opens
            // the kitchen will then find this dish already selected, recorded as opened from the
            // main menu.
            var dish = _chefSession.Restaurant.GetDishWithTradableIngredientForTutorial();

            _chefSession.CurrentDish = dish;
            _chefSession.DishSource = ChefDishOpenSource.MainMenu;

            page = ChefPage.Kitchen;
            return true;
        }
    }
}
