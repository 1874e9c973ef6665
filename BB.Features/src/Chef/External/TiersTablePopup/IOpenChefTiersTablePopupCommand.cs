/*
 * Opens the tiers table popup for a chef and reports an IOperationResult.
 */
using BB.Controllers;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.TiersTablePopup;

internal interface IOpenChefTiersTablePopupCommand
{
    /// <summary>
    /// viewContext defaults to null and selectedTierId defaults to -1.
    /// </summary>
    Task<IOperationResult> ExecuteAsync(ControllerBase controller, int chefId, IViewContext viewContext = null, int selectedTierId = -1);
}
