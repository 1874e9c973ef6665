/*
 * Wraps one pantry pass benefit model as a table row view model; the tooltip view listens to its
 * inherited Clicked event.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassBenefitViewModel : ViewModelBase
    {
        public readonly ChefPantryPassBenefitModel PantryPass;

        public ChefPantryPassBenefitViewModel(ChefPantryPassBenefitModel pantryPass)
        {
            PantryPass = pantryPass;
        }
    }
}
