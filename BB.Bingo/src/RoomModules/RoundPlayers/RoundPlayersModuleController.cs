/*
 * Runs the RoundPlayers feature's lifecycle. The constructor builds an asset loader for the
 * module's id from its path resolver. OnLoadAsync loads those assets after the base load. OnStart
 * then creates a single RoundPlayersController as a child of this controller. The initialize, stop
 * and dispose hooks do nothing, so the child is never removed from here.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Players;
using BB.Commands;

namespace BB.Bingo.RoomModules.RoundPlayers
{
    /// <summary>
    /// Module entry point: loads the round players' assets and spawns the players controller, which
    /// keeps the board and table of the room's players for as long as the module runs.
    /// </summary>
    internal class RoundPlayersModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILoader _moduleAssetsLoader;

        public RoundPlayersModuleController(
            ICreateControllerCommand createControllerCommand,
            IRoundPlayersPathResolver roundPlayersPathResolver,
            IRoundPlayersInfoProvider roundPlayersInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
        {
            _createControllerCommand = createControllerCommand;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(roundPlayersInfoProvider.Id)
                .WithBundlesContainer(roundPlayersPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Nothing has to be set up before loading, unlike the Pyramid controller's priority item.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The base load runs first; a cancelled token skips the module's asset load.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // The child gets this module's view context and canvas; every call to OnStart creates
            // another child.
            _createControllerCommand.CreateAndAddController<RoundPlayersController>(this, null, ViewContext, Canvas);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
