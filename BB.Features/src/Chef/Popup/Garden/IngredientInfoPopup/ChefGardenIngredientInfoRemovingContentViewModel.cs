/*
 * Holds a planted spot together with the dish table and ingredient for the removing page, which
 * reads the seed and the water amount from Spot.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Chef.Popup.IngredientInfoPopup.Table;

    internal class ChefGardenIngredientInfoRemovingContentViewModel : ChefGardenIngredientInfoContentViewModelBase
    {
        public readonly ChefGardenPlantedSpot Spot;

        public ChefGardenIngredientInfoRemovingContentViewModel(
            ChefGardenPlantedSpot spot,
            ChefIngredientInfoPopupDishesTableModel dishesTableModel,
            IngredientModel ingredient) : base(
            dishesTableModel,
            ingredient)
        {
            Spot = spot;
        }
    }
}
