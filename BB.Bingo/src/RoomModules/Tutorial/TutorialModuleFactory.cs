/*
 * Creates the tutorial module controller when asked for the tutorial module id. The caller checks
 * IsApplicableFor with a module id and, on a match, calls Create, which builds a
 * TutorialModuleController bound to the given view context and its view.
 */
namespace BB.Bingo.RoomModules.Tutorial
{
    using BB.Bingo.RoomModules.Tutorial.Common;
    using Monosyne.Scene.V3;
    using Room.Modules.Common;
    using Commands;
    using Core.UI;
    using Controllers;

    internal class TutorialModuleFactory : IModuleControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITutorialInfoProvider _tutorialModuleInfoProvider;

        public TutorialModuleFactory(ICreateControllerCommand createControllerCommand,
            ITutorialInfoProvider tutorialModuleInfoProvider)
        {
            _createControllerCommand = createControllerCommand;
            _tutorialModuleInfoProvider = tutorialModuleInfoProvider;
        }

        public bool IsApplicableFor(string moduleId)
        {
            // Exact, case-sensitive string comparison against the provider's Id, which is
            // "tutorial".
            return _tutorialModuleInfoProvider.Id == moduleId;
        }

        public ModuleControllerBase Create(IViewContext viewContext, ContainerNode canvas)
        {
            return _createControllerCommand.CreateController<TutorialModuleController>(viewContext: viewContext,
                view: viewContext.View);
        }
    }
}
