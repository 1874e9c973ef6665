/*
 * Registers the module's services in the container in two stages. Load registers the bootstrapper,
 * the info provider and the data converter. All other registrations are in LoadAtBootstrap, which
 * the bootstrapper receives as a module source. The info provider and the path resolver are shared
 * per Bingo scope, so the collector, the controller and the factories see the same info model and
 * cached bundle ids.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.YouCanWin.Board.Views;
using BB.Bingo.RoomModules.YouCanWin.Board;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.YouCanWin.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.YouCanWin
{
    internal class YouCanWinModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IYouCanWinInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One registration exposed as both IYouCanWinInfoProvider and IModuleCollector, so
            // module collection fills the same instance that the module code reads.
            builder.Register<IYouCanWinInfoProvider, YouCanWinInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IYouCanWinDataConverter, YouCanWinDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Both controllers receive the layout view registered under the name BingoRoomLayout.
            builder.RegisterController<YouCanWinModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<YouCanWinModuleController, IYouCanWinInfoProvider>>();
            
            builder.Register<IYouCanWinViewsFactory, YouCanWinViewsFactory>();

            builder.Register<YouCanWinPathResolver>()
                .As<IYouCanWinPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.RegisterController<YouCanWinBoardController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // Views are externally owned, so the container does not dispose them and their
            // creators must.
            builder.Register<IYouCanWinBoardView, YouCanWinBoardView>()
                .ExternallyOwned();
            builder.Register<IBadgeView, BadgeView>()
                .ExternallyOwned();
            builder.Register<IBingoCelebrationView, BingoCelebrationView>()
                .ExternallyOwned();

            builder.Register<IYouCanWinSoundPlayer, YouCanWinSoundPlayer>();
        }
    }
}
