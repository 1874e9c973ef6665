/*
 * Creates a PvP module controller from an IoC container, a view context and a canvas node.
 */
using Ioc;
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpModuleControllerFactory
    {
        PvpModuleControllerBase Create(IContainer container, IViewContext viewContext, ContainerNode canvas);
    }
}
