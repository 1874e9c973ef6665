/*
 * Public entry point for showing the Nfc ingredient info popup. It takes a controller, a chef id
 * and a numeric ingredient id, where the factory takes a view model instead, and reports success
 * or failure through IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
    public interface IShowChefNfcIngredientInfoPopupCommand
    {
        Task<IOperationResult> ExecuteAsync(
            ControllerBase controller,
            int chefId,
            int ingredientId,
            IViewContext viewContext,
            CancellationToken token);
    }
}
