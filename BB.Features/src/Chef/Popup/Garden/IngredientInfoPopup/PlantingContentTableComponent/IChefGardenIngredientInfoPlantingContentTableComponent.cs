/*
 * Planting content view backed by a table. Initialize supplies a data binding and the initial
 * column index. UpdateDataModel passes the list of planting view models.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup.PlantingContentTableComponent
{
    using System.Collections.Generic;
    using BB.Assets;
    using Monosyne.MVC;

    internal interface IChefGardenIngredientInfoPlantingContentTableComponent : IChefGardenIngredientInfoContentView
    {
        void Initialize(IDataViewBinding binding, int initialColumnIndex);

        void UpdateDataModel(IReadOnlyList<ChefGardenIngredientInfoPlantingContentViewModel> viewModels);
    }
}
