/*
 * Shows a tip for any ChefExternalTipModel on a canvas under a controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using Monosyne.Scene.V3;
using Core;

namespace BB.Features.Chef.External.Tips.Infrastructure;

public interface IShowChefTipCommand
{
    /// <summary>
    /// The IOperationResult wraps a ChefTipControllerResultBase, the same result type that
    /// IChefTipResultHandler.HandleAsync takes.
    /// </summary>
    Task<IOperationResult<ChefTipControllerResultBase>> ExecuteAsync(
        ControllerBase controller, ContainerNode canvas, ChefExternalTipModel tipModel, CancellationToken token);
}
