/*
 * Registers the bingo patterns feature with the container in two stages. Load adds the
 * bootstrapper, the info provider and the data converter directly. It hands LoadAtBootstrap to the
 * bootstrapper, wrapped in a ModuleSource, so the controllers, factories, path resolver and views
 * are registered through that bootstrapper rather than in Load. The info provider and the path
 * resolver are each shared within a lifetime scope tagged "Bingo", so the module controller and
 * the presentation controller read the same patterns and config.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.BingoPatterns.Common;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.BingoPatterns
{
    public class BingoPatternsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // The bootstrapper is generic over IBingoPatternsInfoProvider and receives
            // LoadAtBootstrap as its ICompositionModule parameter, which is how the second-stage
            // registrations reach the container.
            builder
                .Register<IModuleBootstrapper, ModuleBootstrapper<IBingoPatternsInfoProvider>>()
                .WithParameter(new Ioc.TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // Also exposed as IModuleCollector, with one instance per "Bingo"-tagged scope; the
            // module controller writes Config into it and the presentation controller reads
            // Patterns and Config from it.
            builder
                .Register<IBingoPatternsInfoProvider, BingoPatternsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder
                .Register<IBingoPatternsDataConverter, BingoPatternsDataConverter>();
        }

        private static void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            builder.
                RegisterController<BingoPatternsModuleController>();

            builder
                .Register<IModuleControllerFactory, ModuleControllerFactory<BingoPatternsModuleController, IBingoPatternsInfoProvider>>();

            builder
                .Register<IBingoPatternsViewsFactory, BingoPatternsViewsFactory>();

            builder
                .Register<BingoPatternsPathResolver>()
                .As<IBingoPatternsPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The controller's IBingoRoomLayoutView dependency is resolved by the name
            // "BingoRoomLayout" instead of by type alone.
            builder
                .RegisterController<PatternsPresentation.BingoPatternsPresentationController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder
                .RegisterController<PatternsAnimation.BingoPatternsAnimationController>();

            // With ExternallyOwned the container does not dispose these instances, which is why
            // the presentation controller disposes its popup itself in OnDispose.
            builder
                .Register<IBingoPatternView, BingoPatternView>()
                .ExternallyOwned();

            builder
                .Register<IBingoPatternsPopup, BingoPatternsPopup>()
                .ExternallyOwned();
        }
    }
}
