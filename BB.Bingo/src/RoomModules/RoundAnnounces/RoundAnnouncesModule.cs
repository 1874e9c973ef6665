/*
 * Registers the round announcements module in two stages. Load registers a module bootstrapper and
 * the info provider, and hands the bootstrapper LoadAtBootstrap, wrapped in a ModuleSource, as its
 * ICompositionModule parameter. That second method registers the controller factory, the
 * controller and the Go, Ready and RoundOver announcement views.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundAnnounces.Common;
using BB.Bingo.RoomModules.RoundAnnounces.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.RoundAnnounces
{
    public class RoundAnnouncesModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder
                .Register<IModuleBootstrapper, ModuleBootstrapper<RoundAnnouncesInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // A single provider instance per lifetime scope tagged "Bingo", resolvable both as
            // itself and as IModuleCollector.
            builder.Register<RoundAnnouncesInfoProvider>()
                .AsSelf()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RoundAnnouncesModuleController, RoundAnnouncesInfoProvider>>();

            builder.RegisterController<RoundAnnouncesModuleController>();

            builder.RegisterContentView<IGoView, GoView>();
            builder.RegisterContentView<IReadyView, ReadyView>();
            builder.RegisterContentView<IRoundOverView, RoundOverView>();
        }
    }
}
