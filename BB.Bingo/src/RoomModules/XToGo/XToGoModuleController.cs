/*
 * Loads the XToGo assets and config, then starts the round controller once the room basis is
 * active. The constructor builds an asset loader for the module id, using the path resolver's
 * optional bundles. OnLoadAsync runs base loading, then the assets, then the config, and stops
 * after any step once the token is cancelled. HandleEvent reacts to RoomBasisWasActivated by
 * creating an XToGoRoundController and adding it as a child controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.XToGo.Common;
using BB.Bingo.RoomModules.XToGo.Common.Models;
using BB.Bingo.RoomModules.XToGo.Round;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using Ioc;

namespace BB.Bingo.RoomModules.XToGo
{
    internal class XToGoModuleController : ModuleControllerBase
    {
        private readonly IResourceConfigLoader   _resourceConfigLoader;
        private readonly IXToGoPathResolver      _xToGoPathResolver;
        private readonly IXToGoInfoProvider      _xToGoInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;

        private readonly ILoader _moduleAssetsLoader;

        public XToGoModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
                                     IResourceConfigLoader      resourceConfigLoader,
                                     IXToGoPathResolver         xToGoPathResolver,
                                     IXToGoInfoProvider         xToGoInfoProvider,
                                     ICreateControllerCommand    createControllerCommand)
        {
            _resourceConfigLoader     = resourceConfigLoader;
            _xToGoPathResolver        = xToGoPathResolver;
            _xToGoInfoProvider        = xToGoInfoProvider;
            _createControllerCommand  = createControllerCommand;

            // Built once per controller from the info provider's Id and the path resolver's
            // optional bundle ids.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                                 .ForModule(xToGoInfoProvider.Id)
                                 .WithOptionalBundles(xToGoPathResolver.GetOptionalBundleIds())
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

            // Assets load before the config, and a cancellation after base loading skips both.
            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await LoadConfigAsync(token);
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                ActivateRoundController();
                // Returning true ends handling here, so this event is not passed on to the base
                // handler.
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStart() {}

        protected override void OnStop() {}

        protected override void OnDispose() {}


        private async void ActivateRoundController()
        {
            var roundController = await _createControllerCommand
                                       .CreateControllerAsync<XToGoRoundController>(
                                            null,
                                            ViewContext,
                                            Canvas,
                                            null,
                                            StopToken
                                        );

            // Only a completed creation is added as a child controller. Otherwise nothing is
            // added.
            if (roundController.IsCompleted)
            {
                AddController(roundController.Result);
            }
        }

        private async Task LoadConfigAsync(CancellationToken token)
        {
            // XToGoConfig.Default is passed as the fallback value, together with the path from the
            // resolver.
            var configModel = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                                      _xToGoPathResolver.ResolveConfigPath(),
                                      XToGoConfig.Default,
                                      token
                                 );

            // The shared info provider carries this config to XToGoView, whose duration lookup
            // reads XToGoType.
            _xToGoInfoProvider.Config = configModel;
        }
    }
}
