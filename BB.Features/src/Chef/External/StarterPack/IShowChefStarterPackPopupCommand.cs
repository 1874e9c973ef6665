/*
 * Internal command contract that shows the starter pack popup under a controller and view context.
 */
using BB.Controllers;
using BB.Features.Feed.Model;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.StarterPack;

internal interface IShowChefStarterPackPopupCommand
{
    /// <summary>
    /// The cancellation token comes before the optional feed post model, which defaults to null.
    /// </summary>
    Task ExecuteAsync(
        ControllerBase controller,
        IViewContext viewContext,
        CancellationToken cancellationToken,
        FeedpostModel feedpostModel = null);
}
