/*
 * Shows the popup for sending an ingredient to friends; unlike the request command, the controller
 * comes first.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal interface IShowChefSendIngredientPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, int chefId, int ingredientId, string ingredientName, int maxSelectedFriends, IViewContext viewContext, CancellationToken token);
    }
}
