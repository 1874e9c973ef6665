/*
 * Shows the popup for requesting an ingredient from friends, given the chef and ingredient ids,
 * name and friend limit; it can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal interface IShowChefRequestIngredientPopupCommand
    {
        Task ExecuteAsync(int chefId, int ingredientId, string ingredientName, int maxSelectedFriends, ControllerBase controller, IViewContext viewContext, CancellationToken token);
    }
}
