using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DaubByColor
{
    /// <summary>
    /// Module entry point: listens to the feature's room messages while the module runs and spawns
    /// the side bar controller, which builds the bar once the round's cards are loaded.
    /// </summary>
    internal class DaubByColorModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDaubByColorCommunicationService _communicationService;

        public DaubByColorModuleController(ICreateControllerCommand createControllerCommand,
            IDaubByColorCommunicationService communicationService)
        {
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _communicationService.SubscribeOnMessages();
            _createControllerCommand.CreateAndAddController<DaubByColorRoundSideBarController>(this, null, ViewContext, Canvas);
        }

        protected override void OnStop()
        {
            _communicationService.UnSubscribeOnMessages();
        }

        protected override void OnDispose()
        {
        }
    }
}
