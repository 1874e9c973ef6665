/*
 * Registers the round-status feature with the container in two stages, then loads its assets and
 * config before the two status controllers are created. Load registers the module bootstrapper, a
 * shared info provider and the data converter. LoadAtBootstrap, handed to the bootstrapper as a
 * module source, registers the module controller, factories, path resolver, controllers and views.
 * RoundStatusModuleController loads the assets, then the config into the shared info provider, and
 * on RoomBasisWasActivated creates the pre-round and round status controllers, which read that
 * config.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundStatus.Common;
using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using BB.Bingo.RoomModules.RoundStatus.PreRound;
using BB.Bingo.RoomModules.RoundStatus.PreRound.Views;
using BB.Bingo.RoomModules.RoundStatus.Round;
using BB.Bingo.RoomModules.RoundStatus.Round.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition.Infra;
using Ioc;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ResourceConfig;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;

namespace BB.Bingo.RoomModules.RoundStatus
{
    public class RoundStatusModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is not run here; it is wrapped as the module source that the
            // bootstrapper receives.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IRoundStatusInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One provider per Bingo lifetime scope, also exposed as IModuleCollector, so the
            // module controller that writes Config and the status controllers that read it share
            // one instance.
            builder.Register<IRoundStatusInfoProvider, RoundStatusInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IRoundStatusDataConverter, RoundStatusDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<RoundStatusModuleController>();
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RoundStatusModuleController, IRoundStatusInfoProvider>>();
            builder.Register<IRoundStatusViewsFactory, RoundStatusViewsFactory>();
            builder.Register<RoundStatusPathResolver>().As<IRoundStatusPathResolver>().InstancePerMatchingLifetimeScope("Bingo");

            // Both status controllers receive the layout view registered under the name
            // BingoRoomLayout; RoundStatusController takes its stats node from it.
            builder
                .RegisterController<PreRoundStatusController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder
                .RegisterController<RoundStatusController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IPreRoundStatusView, PreRoundStatusView>().ExternallyOwned();
            builder.Register<IRoundStatusView, RoundStatusView>().ExternallyOwned();
        }
    }

    internal class RoundStatusModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IRoundStatusPathResolver _roundStatusPathResolver;
        private readonly IRoundStatusInfoProvider _roundStatusInfoProvider;
        private readonly ILoader _moduleAssetsLoader;

        public RoundStatusModuleController
        (
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IResourceConfigLoader resourceConfigLoader,
            IRoundStatusPathResolver roundStatusPathResolver,
            IRoundStatusInfoProvider roundStatusInfoProvider,
            ICreateControllerCommand createControllerCommand
        )
        {
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _roundStatusPathResolver = roundStatusPathResolver;
            _roundStatusInfoProvider = roundStatusInfoProvider;

            // The loader is built once, for this module's id plus any optional bundles the path
            // resolver lists.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(roundStatusInfoProvider.Id)
                .WithOptionalBundles(roundStatusPathResolver.GetOptionalBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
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

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // The token is checked before each later stage, so a cancelled load returns early and
            // this call does not load the config.
            await base.OnLoadAsync(token);
            
            if (token.IsCancellationRequested) return;
            
            await _moduleAssetsLoader.LoadAsync(token);
            
            if (token.IsCancellationRequested) return;

            await LoadConfigAsync(token);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Activation creates both controllers, pre-round first, and marks the event handled;
            // any other event goes to the base class.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundController();
                ActivateRoundController();
                return true;
            }
            
            return base.HandleEvent(e);
        }

        private void ActivatePreRoundController()
        {
            _createControllerCommand.CreateAndAddController<PreRoundStatusController>
                (this, null, ViewContext, Canvas);
        }

        private void ActivateRoundController()
        {
            _createControllerCommand.CreateAndAddController<RoundStatusController>
                (this, null, ViewContext, Canvas);
        }

        private async Task LoadConfigAsync(CancellationToken token)
        {
            // Stores the result on the shared provider, where RoundStatusController reads
            // MaxBingoLines; RoundStatusConfig.Default is passed as the fallback.
            _roundStatusInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                _roundStatusPathResolver.ResolveConfigPath(), RoundStatusConfig.Default, token);
        }
    }
}
