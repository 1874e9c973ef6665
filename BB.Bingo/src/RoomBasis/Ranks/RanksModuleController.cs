using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.Ranks
{
    /// <summary>
    /// Starts the room's rank leader board with the module, on the module's view context and canvas,
    /// as StatsModuleController starts the stats table.
    /// </summary>
    internal class RanksModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public RanksModuleController(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _createControllerCommand.CreateAndAddController<RankLeaderBoardController>(this, null, ViewContext, Canvas);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
