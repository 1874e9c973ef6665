/*
 * Handles a tip controller result asynchronously, given a controller, a ContainerNode canvas and a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Infrastructure;

public interface IChefTipResultHandler
{
    Task HandleAsync(
        ControllerBase controller,
        ContainerNode canvas,
        ChefTipControllerResultBase result,
        CancellationToken token);
}
