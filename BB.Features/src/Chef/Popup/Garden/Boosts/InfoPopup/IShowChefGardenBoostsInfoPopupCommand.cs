/*
 * Shows the boosts info popup in a view context. The returned task carries no result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Garden.Boosts.InfoPopup
{
    internal interface IShowChefGardenBoostsInfoPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
