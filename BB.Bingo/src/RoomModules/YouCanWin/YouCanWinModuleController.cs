/*
 * Drives the module's lifetime inside a room. The constructor builds an assets loader for the
 * module id with the skin's bundles as optional bundles; reading the bundle ids needs the info
 * model to be collected already. Loading runs the base load, then the assets, then the config, and
 * stops between steps once cancellation is requested. The config is stored on the info provider.
 * When the room basis is activated, the controller creates the board controller and adds it to its
 * controllers.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.YouCanWin.Board;
using BB.Bingo.RoomModules.YouCanWin.Common;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Bingo.RoomModules.YouCanWin.Common;
using BB.Utils;
using Core;
using Ioc;

namespace BB.Bingo.RoomModules.YouCanWin
{
    internal class YouCanWinModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IYouCanWinInfoProvider _youCanWinInfoProvider;
        private readonly IYouCanWinPathResolver _youCanWinPathResolver;

        private readonly ILoader _moduleAssetsLoader;

        public YouCanWinModuleController(ICreateControllerCommand createControllerCommand, 
                                         IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
                                         IResourceConfigLoader resourceConfigLoader, 
                                         IYouCanWinInfoProvider youCanWinInfoProvider, 
                                         IYouCanWinPathResolver youCanWinPathResolver)
        {
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _youCanWinInfoProvider = youCanWinInfoProvider;
            _youCanWinPathResolver = youCanWinPathResolver;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(youCanWinInfoProvider.Id)
                                                           .WithOptionalBundles(youCanWinPathResolver.GetOptionalBundleIds())
                                                           .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {}

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
            { 
                return;
            }

            // The config is loaded last; its file lies in the config bundle, which is one of the
            // optional bundles the assets loader handles.
            await LoadConfigAsync(token);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // This event is consumed here and not passed to the base handler.
            if (e is RoomBasisWasActivated)
            {
                // Not awaited, so HandleEvent returns before the board controller exists;
                // StopToken is passed as the creation's cancellation token.
                ActivateBoardController(StopToken);

                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStart() {}
        protected override void OnStop() {}
        protected override void OnDispose() {}

        /// <summary>
        /// Being async void, the caller cannot await it; a creation that did not complete, for
        /// example after cancellation, adds nothing.
        /// </summary>
        private async void ActivateBoardController(CancellationToken token)
        {
            OperationResult<YouCanWinBoardController> controllerOperation = await _createControllerCommand.CreateControllerAsync<YouCanWinBoardController>(null, ViewContext, Canvas, null, token);
            if (controllerOperation.IsCompleted)
            {
                AddController(controllerOperation.Result);
            }
        }

        private async Task LoadConfigAsync(CancellationToken token)
        {
            // The default config is passed as the fallback, and the result is stored on the info
            // provider, where other module code reads it.
            _youCanWinInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_youCanWinPathResolver.ResolveConfigPath(), YouCanWinConfig.Default, token);
        }
    }
}
