/*
 * Builds the two ingredient info popup variants asynchronously. The planting variant takes the
 * selected seed id and a list of view models. The removing variant takes a single view model. Both
 * return the popup inside an IOperationResult.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using Core;

    internal interface IChefGardenIngredientInfoPopupFactory
    {
        Task<IOperationResult<IChefGardenIngredientInfoPopup>> CreatePlantingPopupAsync(int selectedSeedId, IReadOnlyList<ChefGardenIngredientInfoPlantingContentViewModel> viewModels, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<IChefGardenIngredientInfoPopup>> CreateRemovingPopupAsync(ChefGardenIngredientInfoRemovingContentViewModel viewModel, IViewContext viewContext, CancellationToken token);
    }
}
