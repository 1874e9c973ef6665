/*
 * Decorates a canvas for a controller asynchronously.
 */
using BB.Controllers;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Decorations
{
    public interface IWidgetDecorationControllerFactory
    {
        Task DecorateAsync(ControllerBase controller, ContainerNode canvas);
    }
}
