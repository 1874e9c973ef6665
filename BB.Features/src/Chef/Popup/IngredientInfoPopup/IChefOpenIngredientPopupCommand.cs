/*
 * Opens the ingredient info popup for the given ingredient models and returns an operation result;
 * ingredientIdToShow defaults to -1.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using Core;

namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    internal interface IChefOpenIngredientPopupCommand
    {
        Task<IOperationResult> ExecuteAsync(ControllerBase controller, IngredientModel[] modelsToShow, IViewContext viewContext, int ingredientIdToShow = -1);
    }
}
