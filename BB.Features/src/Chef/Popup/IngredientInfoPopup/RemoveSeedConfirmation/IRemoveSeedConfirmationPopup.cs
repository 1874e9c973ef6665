/*
 * Confirmation popup for removing a planted seed. Initialize takes the garden spot, the ingredient
 * and an image path; ShowAsync and HideAsync are awaitable, and the popup yields Unit and can be
 * cancelled.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Garden.Models;
using Monosyne;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation
{
    internal interface IRemoveSeedConfirmationPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void Initialize(ChefGardenPlantedSpot spot, IngredientModel ingredient, string imagePath);
        Task ShowAsync();
        Task HideAsync();
    }
}
