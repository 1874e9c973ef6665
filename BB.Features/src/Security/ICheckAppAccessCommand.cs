/*
 * Checks app access for a controller, optionally on a canvas container that defaults to null.
 */
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.Security
{
    public interface ICheckAppAccessCommand
    {
        Task ExecuteAsync(ControllerBase controller, ContainerNode canvas = null);
    }
}
