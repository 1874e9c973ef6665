/*
 * Controller for the LightsOn module whose only work is loading its assets. The constructor builds
 * a loader for the module id plus the resolver's optional bundles, and OnLoadAsync runs the base
 * load and then that loader. The other lifecycle hooks do nothing.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.LightsOn.Common;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.LightsOn
{
    internal class LightsOnModuleController : ModuleControllerBase
    {
        private readonly ILoader _moduleAssetsLoader;

        public LightsOnModuleController(ILightsOnInfoProvider lightsOnInfoProvider,
                                        ILightsOnPathResolver lightsOnPathResolver,
                                        IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
        {
            // The optional bundle ids are read once here, when the loader is built, not on each
            // load.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(lightsOnInfoProvider.Id)
                                                           .WithOptionalBundles(lightsOnPathResolver.GetOptionalBundleIds())
                                                           .Build();
        }
   
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // If cancellation arrived during the base load, asset loading is skipped entirely.
            // Otherwise the same token is still passed on so the asset load itself can be
            // cancelled.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
