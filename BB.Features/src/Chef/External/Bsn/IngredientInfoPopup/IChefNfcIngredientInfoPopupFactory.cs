/*
 * Asynchronously builds the Nfc ingredient info popup for a chef id and a view model in a view
 * context, and returns the popup wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
    internal interface IChefNfcIngredientInfoPopupFactory
    {
        Task<IOperationResult<IChefNfcIngredientInfoPopup>> CreatePopupAsync(
            int chefId,
            ChefIngredientPopupViewModel viewModel,
            IViewContext viewContext,
            CancellationToken token);
    }
}
