/*
 * Registers the ball caller module in two stages. Load registers a bootstrapper, the info provider
 * (also exposed as a module collector) and a data converter, and hands LoadAtBootstrap to the
 * bootstrapper as a module source. LoadAtBootstrap registers the controllers, controller factory,
 * views factory, path resolver and views, so these can be resolved only once the bootstrapper
 * loads that second module.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BallCaller.Common;
using BB.Bingo.RoomModules.BallCaller.Round;
using BB.Bingo.RoomModules.BallCaller.Round.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.BallCaller
{
    internal class BallCallerModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The typed parameter is matched by its ICompositionModule type, so the bootstrapper
            // receives LoadAtBootstrap wrapped as a module.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBallCallerInfoProvider>>()
                .WithParameter(new Ioc.TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // Within a lifetime scope tagged "Bingo", both interfaces resolve to one shared
            // instance.
            builder.Register<IBallCallerInfoProvider, BallCallerInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBallCallerDataConverter, BallCallerDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Controllers get the layout view registered under the name "BingoRoomLayout", not an
            // unnamed registration.
            builder
                .RegisterController<BallCallerModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<BallCallerModuleController, IBallCallerInfoProvider>>();

            builder.Register<IBallCallerViewsFactory, BallCallerViewsFactory>();
            builder.Register<BallCallerPathResolver>()
                .As<IBallCallerPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder
                .RegisterController<BallCallerRoundController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // The container leaves disposal of these views to whoever resolves them.
            builder.Register<IBallCallerView, BallCallerView>()
                .ExternallyOwned();
            builder.Register<IPlainBallView, PlainBallView>()
                .ExternallyOwned();
        }
    }
}
