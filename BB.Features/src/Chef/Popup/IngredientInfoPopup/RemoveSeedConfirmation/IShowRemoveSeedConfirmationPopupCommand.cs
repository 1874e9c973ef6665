/*
 * Shows the remove-seed confirmation for a planted garden spot in a view context and returns a
 * Unit operation result; the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Garden.Models;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation
{
    internal interface IShowRemoveSeedConfirmationPopupCommand
    {
        Task<IOperationResult<Unit>> ExecuteAsync(ChefGardenPlantedSpot spot, IViewContext viewContext, CancellationToken token);
    }
}
