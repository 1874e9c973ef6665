/*
 * Creates a controller of a fixed type through the shared create-controller command, passing the
 * view context, canvas and container it receives, with null as the first argument. A bundle-ids
 * provider for modules without resources is also defined here; it yields an empty sequence, so the
 * download step has nothing to fetch.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Modules
{
    internal class PvpModuleControllerFactory<TController> : IPvpModuleControllerFactory where TController : PvpModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public PvpModuleControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public PvpModuleControllerBase Create(IContainer container, IViewContext viewContext, ContainerNode canvas) => _createControllerCommand.CreateController<TController>(null, viewContext, canvas, container);
    }

    public class PvpModuleEmptyResourcesBundleIdsProvider : IPvpModuleResourcesBundleIdsProvider
    {
        public IEnumerable<string> BundleIds => Enumerable.Empty<string>();
    }
}
