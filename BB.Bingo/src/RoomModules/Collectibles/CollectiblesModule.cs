/*
 * Registers the collectibles room module with the container in two stages. Load registers the
 * module bootstrapper, the info provider (also exposed as an IModuleCollector, one per "Bingo"
 * lifetime scope) and the data converter. It also hands LoadAtBootstrap to the bootstrapper
 * wrapped as a ModuleSource. LoadAtBootstrap adds the controllers, views and path resolver, but
 * only for the mobile layout. At run time CollectiblesModuleController loads the module's assets
 * and then its config into the shared info provider. It adds a CollectiblesTableController once
 * the room basis is activated.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Collectibles.Common;
using BB.Bingo.RoomModules.Collectibles.Common.Models;
using BB.Bingo.RoomModules.Collectibles.Table;
using BB.Bingo.RoomModules.Collectibles.Table.Views;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Composition.Infra;
using BB.Features.ResourceConfig;
using Core;
using Ioc;

namespace BB.Bingo.RoomModules.Collectibles
{
    internal class CollectiblesModule : ICompositionModule
    {
        /// <summary>
        /// Kept only for the layout check in LoadAtBootstrap.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public CollectiblesModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper receives LoadAtBootstrap as its ICompositionModule parameter, so
            // the registrations made there go through the bootstrapper rather than this Load call.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICollectiblesInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One provider per "Bingo" scope, so the Config written by
            // CollectiblesModuleController is the same instance that other resolvers in that scope
            // read.
            builder.Register<ICollectiblesInfoProvider, CollectiblesInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<ICollectiblesDataConverter, CollectiblesDataConverter>();
        }
        
        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // On non-mobile layouts nothing below is registered, including the path resolver and
            // both controllers.
            if (!_deviceInfo.IsMobileLayout())
                return;
                
            builder.RegisterController<CollectiblesModuleController>();

            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CollectiblesModuleController, ICollectiblesInfoProvider>>();

            builder.Register<ICollectiblesViewsFactory, CollectiblesViewsFactory>();
            builder.Register<CollectiblesPathResolver>()
                .As<ICollectiblesPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The table controller's IBingoRoomLayoutView parameter is resolved from the
            // registration named "BingoRoomLayout".
            builder.RegisterController<CollectiblesTableController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // Externally owned, so the container does not dispose the table view; whoever creates
            // it is responsible for disposing it.
            builder.Register<ICollectiblesTableView, CollectiblesTableView>()
                .ExternallyOwned();
        }
    }

    internal class CollectiblesModuleController : ModuleControllerBase
    {
        private readonly ICollectiblesPathResolver _collectiblesPathResolver;
        private readonly ICollectiblesInfoProvider _collectiblesInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ILoader _moduleAssetsLoader;

        public CollectiblesModuleController(
                IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
                ICollectiblesPathResolver collectiblesPathResolver,
                ICollectiblesInfoProvider collectiblesInfoProvider,
                ICreateControllerCommand createControllerCommand,
                IResourceConfigLoader resourceConfigLoader)
        {
            _collectiblesPathResolver = collectiblesPathResolver;
            _collectiblesInfoProvider = collectiblesInfoProvider;
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;

            // The asset loader is built once, in the constructor, for the module id plus the
            // optional bundle ids that the path resolver reports.
            _moduleAssetsLoader =
                    moduleAssetsLoaderBuilder.ForModule(collectiblesInfoProvider.Id)
                                             .WithOptionalBundles(collectiblesPathResolver.GetOptionalBundleIds())
                                             .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        /// <summary>
        /// The steps run in order: base load, then assets, then config. After each await the token
        /// is checked, so a cancelled load stops before starting the next step.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
                return;

            await LoadConfigAsync(token);
        }

        protected override void OnStart() { }

        protected override void OnStop() { }

        protected override void OnDispose() { }

        /// <summary>
        /// The table controller is added as a child when the room basis is activated; the event is
        /// still passed on to the base handler afterwards.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                AddCollectiblesTableController();
            }

            return base.HandleEvent(e);
        }

        private void AddCollectiblesTableController()
        {
            _createControllerCommand.CreateAndAddController<CollectiblesTableController>(
                    this,
                    viewContext: ViewContext,
                    canvas: Canvas);
        }

        /// <summary>
        /// Loads the config from the resolved path into the shared info provider.
        /// </summary>
        private async Task LoadConfigAsync(CancellationToken token)
        {
            OperationResult<CollectiblesConfig> configResult =
                    await _resourceConfigLoader.GetConfigAsync<CollectiblesConfig>(_collectiblesPathResolver.ResolveConfigPath(), token);

            // On cancellation the provider's Config is left as it was, not replaced with the
            // default.
            if (token.IsCancellationRequested)
                return;

            // A load that did not complete falls back to CollectiblesConfig.Default, so readers of
            // the provider get a config whenever a non-cancelled load finishes.
            _collectiblesInfoProvider.Config = configResult.IsCompleted ? configResult.Result : CollectiblesConfig.Default;
        }
    }
}
