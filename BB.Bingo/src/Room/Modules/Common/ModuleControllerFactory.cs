/*
 * Pairs one module id with one controller type: IsApplicableFor compares a given id with the
 * provider's Id, and Create builds a TController through the injected command, passing the view
 * context and canvas through unchanged. Create does not check the id itself.
 */
using BB.Commands;
using BB.Controllers;
using JetBrains.Annotations;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Common
{
    /// <summary>
    /// Builds controllers of type TController, but only for the module id named by TInfoProvider.
    /// </summary>
    internal class ModuleControllerFactory<TController, TInfoProvider> : IModuleControllerFactory
        where TController : ModuleControllerBase
        where TInfoProvider : IModuleInfoProvider
    {
        private readonly TInfoProvider _infoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;

        public ModuleControllerFactory([NotNull] TInfoProvider infoProvider, [NotNull] ICreateControllerCommand createControllerCommand)
        {
            _infoProvider = infoProvider;
            _createControllerCommand = createControllerCommand;
        }

        public bool IsApplicableFor(string moduleId)
        {
            // Ordinal, case-sensitive comparison, read from the provider on every call; a null
            // moduleId matches only when Id is also null.
            return moduleId == _infoProvider.Id;
        }

        public ModuleControllerBase Create(IViewContext viewContext, [NotNull] ContainerNode canvas)
        {
            return _createControllerCommand.CreateController<TController>(viewContext: viewContext, canvas: canvas);
        }
    }
}
