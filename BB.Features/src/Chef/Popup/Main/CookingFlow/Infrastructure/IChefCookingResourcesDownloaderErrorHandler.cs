/*
 * Handles download errors for a dish's cooking resources, given the dish, an array of bundle ids,
 * a view context and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure
{
    internal interface IChefCookingResourcesDownloaderErrorHandler
    {
        Task HandleAsync(DishModel dish, string[] bundleIds, IViewContext viewContext, CancellationToken token);
    }
}
