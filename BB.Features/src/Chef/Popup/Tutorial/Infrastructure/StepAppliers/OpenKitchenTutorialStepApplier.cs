/*
 * Handles only the MakeDish step. It selects the first dish of the first restaurant category as
 * the session's current dish and reports the kitchen page.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers
{
    internal class OpenKitchenTutorialStepApplier : IChefTutorialStepApplier
    {
        private readonly ChefSession _chefSession;

        public OpenKitchenTutorialStepApplier(
            ChefSession chefSession)
        {
            _chefSession = chefSession;
        }

        public bool TryApply(ChefTutorialStepId step, out ChefPage page)
        {
            // Steps other than MakeDish yield Undefined and false.
            if (step != ChefTutorialStepId.MakeDish)
            {
                page = ChefPage.Undefined;
                return false;
            }
            
            // Assumes at least one category with at least one dish; indexing an empty list here
            // would throw.
            var dish = _chefSession.Restaurant.Categories[0].Dishes[0];

            _chefSession.CurrentDish = dish;
            _chefSession.DishSource = ChefDishOpenSource.MainMenu;

            page = ChefPage.Kitchen;
            return true;
        }
    }
}
