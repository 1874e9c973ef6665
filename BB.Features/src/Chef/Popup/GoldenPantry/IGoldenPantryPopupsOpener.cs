/*
 * Opens the golden pantry popups. Each call runs under a parent controller and a view context and
 * takes a cancellation token. The exit and picks confirmations return an OperationResult of
 * GoldenPantryPopupConfirmationResult, while the pass expiration popup returns a plain
 * IOperationResult. The picks confirmation has two overloads, one with and one without a
 * ChefPantryPassModel, and both take the picked ingredients as a read-only collection.
 */
namespace BB.Features.Chef.Popup.GoldenPantry
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.GoldenPantry.Confirmation;
    using Core;

    internal interface IGoldenPantryPopupsOpener
    {
        Task<OperationResult<GoldenPantryPopupConfirmationResult>> OpenExitConfirmationPopupAsync(ControllerBase parentController, IViewContext viewContext, CancellationToken token);

        Task<OperationResult<GoldenPantryPopupConfirmationResult>> OpenPicksConfirmationPopupAsync(
            ControllerBase parentController,
            IViewContext viewContext,
            ChefPantryPassModel pantryPass,
            IReadOnlyCollection<PickedIngredientModel> pickedIngredients,
            CancellationToken token);

        Task<OperationResult<GoldenPantryPopupConfirmationResult>> OpenPicksConfirmationPopupAsync(
            ControllerBase parentController,
            IViewContext viewContext,
            IReadOnlyCollection<PickedIngredientModel> pickedIngredients,
            CancellationToken token);

        Task<IOperationResult> OpenPantryPassExpirationPopupAsync(ControllerBase parentController, IViewContext viewContext, CancellationToken token);
    }
}
