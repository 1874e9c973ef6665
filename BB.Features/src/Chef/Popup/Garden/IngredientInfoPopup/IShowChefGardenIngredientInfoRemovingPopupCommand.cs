/*
 * Command that shows the removing info popup for a planted spot. It reports a bool wrapped in an
 * IOperationResult.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Models;
    using Core;

    internal interface IShowChefGardenIngredientInfoRemovingPopupCommand
    {
        Task<IOperationResult<bool>> ExecuteAsync(ChefGardenPlantedSpot spot, IViewContext viewContext, CancellationToken token);
    }
}
