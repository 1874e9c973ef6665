/*
 * Builds view models for garden planting and removing content, and for an ingredient's dishes
 * table.
 */
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup;
using BB.Features.Chef.Popup.Garden.Models;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientInfoPopupViewModelFactory
    {
        ChefGardenIngredientInfoPlantingContentViewModel CreateGardenIngredientInfoPlantingContentViewModel(ChefGardenSeed seed, bool isViewOnly);
        ChefGardenIngredientInfoRemovingContentViewModel CreateGardenIngredientInfoRemovingContentViewModel(ChefGardenPlantedSpot spot);
        /// <summary>
        /// The type is fully qualified because the domain models namespace is not imported in this
        /// file.
        /// </summary>
        ChefIngredientInfoPopupDishesTableModel CreateDishesTableModel(Domain.Models.IngredientModel targetIngredient);
    }
}
