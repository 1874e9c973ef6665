/*
 * Maps eight tutorial steps, the welcome, rules, menu, categories, dish-ready and finish steps, to
 * the main page. Unlike the other appliers, it changes no session state.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers
{
    internal class OpenMainPageTutorialStepApplier : IChefTutorialStepApplier
    {
        /// <summary>
        /// Membership is checked with a linear Contains, which is cheap at eight entries.
        /// </summary>
        private readonly IReadOnlyList<ChefTutorialStepId> _supportedSteps = new[]
        {
            ChefTutorialStepId.ShowWelcomePopup,
            ChefTutorialStepId.ShowMenuExplanation,
            ChefTutorialStepId.DishReady,
            ChefTutorialStepId.ShowFinishPopupNewbie,
            ChefTutorialStepId.ShowFinishPopupOld,
            ChefTutorialStepId.ShowCategoriesAndSetsExplanation,
            ChefTutorialStepId.ShowRulesPopup,
            ChefTutorialStepId.ShowIngredientsRulesPopup,
        };

        public bool TryApply(ChefTutorialStepId step, out ChefPage page)
        {
            // Steps outside the list are declined with Undefined and false.
            if (!_supportedSteps.Contains(step))
            {
                page = ChefPage.Undefined;
                return false;
            }

            // Nothing about the dish needs setting up for these steps, so only the page is
            // reported.
            page = ChefPage.Main;
            return true;
        }
    }
}
