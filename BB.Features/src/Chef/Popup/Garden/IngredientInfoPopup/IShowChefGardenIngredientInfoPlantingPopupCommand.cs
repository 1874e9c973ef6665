/*
 * Command that shows the planting info popup and returns a ChefGardenSeed inside an
 * IOperationResult. It receives the selected seed id, a view-only flag and the full seed sequence.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Models;
    using Core;

    internal interface IShowChefGardenIngredientInfoPlantingPopupCommand
    {
        Task<IOperationResult<ChefGardenSeed>> ExecuteAsync(int selectedSeedId, bool isViewOnly, IEnumerable<ChefGardenSeed> seeds, IViewContext viewContext, CancellationToken token);
    }
}
