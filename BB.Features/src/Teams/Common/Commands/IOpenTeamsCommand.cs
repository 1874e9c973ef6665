/*
 * Opens the teams feature from a controller with a navigation model, a view context and a canvas
 * node. The returned task carries no result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Common.Commands
{
    public interface IOpenTeamsCommand
    {
        Task ExecuteAsync(ControllerBase controller, TeamNavigationModel navigationModel, IViewContext viewContext, ContainerNode canvas, System.Threading.CancellationToken token);
    }
}
