/*
 * Carries one seed's data for a planting row and passes the plant button press on to whoever
 * subscribes to PlantButtonClicked.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
    using System;

    internal class ChefGardenIngredientInfoPlantingContentViewModel : ChefGardenIngredientInfoContentViewModelBase
    {
        public readonly ChefGardenSeed Seed;
        /// <summary>
        /// When true, the row's plant button is shown disabled.
        /// </summary>
        public readonly bool IsViewOnly;
        public readonly string IngredientPath;

        public ChefGardenIngredientInfoPlantingContentViewModel(
            ChefGardenSeed seed,
            ChefIngredientInfoPopupDishesTableModel dishesTableModel,
            IngredientModel ingredient,
            bool isViewOnly,
            string ingredientPath) : base(
            dishesTableModel,
            ingredient)
        {
            Seed = seed;
            IsViewOnly = isViewOnly;
            IngredientPath = ingredientPath;
        }

        /// <summary>
        /// The empty default handler lets DoPlant raise the event even when nobody has subscribed.
        /// </summary>
        public event Action<ChefGardenSeed> PlantButtonClicked = _ => { };

        public void DoPlant(ChefGardenSeed seed)
        {
            PlantButtonClicked(seed);
        }
    }
}
