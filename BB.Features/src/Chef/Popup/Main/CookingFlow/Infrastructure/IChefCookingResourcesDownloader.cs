/*
 * Downloads the resources a dish needs for cooking within a view context and reports the outcome
 * as a boolean.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure
{
    internal interface IChefCookingResourcesDownloader
    {
        Task<bool> DownloadAsync(DishModel dish, IViewContext viewContext, CancellationToken token);
    }
}
