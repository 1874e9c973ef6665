/*
 * Registers auto-daub in two stages. Load binds the data converter, a bootstrapper for the info
 * provider, and a single info provider per "Bingo" lifetime scope that is also exposed as a module
 * collector. The controller factory and the module and per-card controllers are registered in
 * LoadAtBootstrap. That method is wrapped as a module source and handed to the bootstrapper as its
 * composition-module parameter instead of being loaded here.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.AutoDaub.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.AutoDaub
{
    internal class AutoDaubModule : ICompositionModule
    {        
        public void Load(ContainerBuilder builder)
        {
            builder
                .Register<IModuleBootstrapper, ModuleBootstrapper<IAutoDaubInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder
                .Register<IAutoDaubDataConverter, AutoDaubDataConverter>();
            builder
                .Register<IAutoDaubInfoProvider, AutoDaubInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder
                .Register<IModuleControllerFactory, ModuleControllerFactory<AutoDaubModuleController, IAutoDaubInfoProvider>>();
            builder
                .RegisterController<AutoDaubModuleController>();
            builder
                .RegisterController<Round.AutoDaubCardController>();
        }
    }
}
