using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DaubOMeter
{
    /// <summary>
    /// Module entry point: spawns the meter's bar controller for the device's layout, which shows
    /// the bar once the room service starts the meter's round.
    /// </summary>
    internal class DaubOMeterModuleController<TBarController> : ModuleControllerBase
        where TBarController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public DaubOMeterModuleController(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _createControllerCommand.CreateAndAddController<TBarController>(this, null, ViewContext, Canvas);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
