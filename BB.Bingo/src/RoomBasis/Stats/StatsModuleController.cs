/*
 * Sets up the stats feature at the module level. OnInitialize registers the "StatsView" key at
 * Default priority with the room priority service. OnStart creates the stats table controller and
 * adds it, passing this controller's view context and canvas. OnStop and OnDispose are empty, and
 * the class holds only its two injected services.
 */
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Stats.StatsTable;
using BB.Commands;
using BB.Controllers;
using Ioc;

namespace BB.Bingo.RoomBasis.Stats
{
    internal class StatsModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;

        public StatsModuleController(ICreateControllerCommand createControllerCommand,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoRoomPriorityService = bingoRoomPriorityService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The key and priority match the StatsViewsFactory registration in StatsModule.
            _bingoRoomPriorityService.RegisterItemFor<StatsViewPriority>("StatsView", StatsViewPriority.Default);
        }

        protected override void OnStart()
        {
            // The table controller is created in OnStart rather than in OnInitialize, so its view
            // and event subscriptions begin only once this module starts.
            _createControllerCommand.CreateAndAddController<StatsTableController>(this, null, ViewContext,
                Canvas);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
