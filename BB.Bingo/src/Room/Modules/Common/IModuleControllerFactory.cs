/*
 * Pairs a module id check with creating a ModuleControllerBase for a view context and canvas node.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Common
{
    internal interface IModuleControllerFactory
    {
        bool IsApplicableFor(string moduleId);

        ModuleControllerBase Create(IViewContext viewContext, ContainerNode canvas);
    }
}
