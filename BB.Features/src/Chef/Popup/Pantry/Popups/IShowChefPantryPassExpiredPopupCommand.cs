/*
 * Command that shows the expired pantry-pass popup in a view context and takes a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal interface IShowChefPantryPassExpiredPopupCommand
    {
        Task ExecuteAsync(IViewContext context, CancellationToken token);
    }
}
