/*
 * Command that shows the pantry-pass hurry-up popup for one pass model in a given view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal interface IShowChefPantryPassHurryUpPopupCommand
    {
        Task ExecuteAsync(IViewContext context, ChefPantryPassModel model, CancellationToken token);
    }
}
