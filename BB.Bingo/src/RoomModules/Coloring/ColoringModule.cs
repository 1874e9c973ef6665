/*
 * Wires the coloring feature into the container in two stages. Load registers a module
 * bootstrapper, the data converter and ColoringInfoProvider. The bootstrapper is built with
 * LoadAtBootstrap wrapped in a ModuleSource, so the controllers, path resolver, views and
 * round-summary types are registered through that bootstrapper rather than directly here.
 * ColoringInfoProvider and ColoringPathResolver are each registered under several interfaces with
 * one instance per matching "Bingo" lifetime scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Coloring.BuyCardIndicator;
using BB.Bingo.RoomModules.Coloring.Common;
using BB.Bingo.RoomModules.Coloring.RoundSummary;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Animations;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Views;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge;
using BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Coloring
{
    internal class ColoringModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The TypedParameter fills the bootstrapper's ICompositionModule dependency with the
            // LoadAtBootstrap registrations, keyed to IColoringInfoProvider through the generic
            // argument.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IColoringInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IColoringDataConverter, ColoringDataConverter>();
            // One registration serves both IColoringInfoProvider and IModuleCollector, so within a
            // "Bingo" scope both interfaces resolve to the same provider.
            builder.Register<ColoringInfoProvider>().As<IColoringInfoProvider>().As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<ColoringModuleController, IColoringInfoProvider>>();
            // The controller's IBingoRoomLayoutView dependency is resolved from the registration
            // named "BingoRoomLayout" instead of the default one for that type.
            builder.RegisterController<ColoringModuleController>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IBingoRoomLayoutView),
                    "BingoRoomLayout");
            // A single resolver type answers idle, pick, sound and summary path lookups plus the
            // coloring-specific ones, scoped once per "Bingo" scope.
            builder.Register<ColoringPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSoundPathResolver>()
                .As<IModSummaryPathResolver>()
                .As<IColoringPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IColoringViewsFactory, ColoringViewsFactory>();

            builder.RegisterController<ColoringBuyCardIndicatorController>();

            builder.RegisterController<ColoringStartMiniGameBadgeController>();

            // The view registrations are ExternallyOwned, so the container does not dispose these
            // instances.
            builder.Register<IColoringStartMiniGameContainerView, ColoringStartMiniGameContainerView>()
                .ExternallyOwned();
            builder.Register<IColoringStartMiniGameBadgeView, ColoringStartMiniGameBadgeView>()
                .ExternallyOwned();

            builder.Register<IColoringSummaryView, ColoringSummaryView>()
                .ExternallyOwned();
            builder.Register<IColoringItemView, ColoringItemView>()
                .ExternallyOwned();

            // ColoringState and ColoringStatesFactory hook the coloring step into the
            // round-summary state machine, with ColoringSummaryAnimator driving its animation.
            builder.Register<ColoringState>();
            builder.Register<IRoundSummaryStatesSetFactory, ColoringStatesFactory>();
            builder.Register<IColoringSummaryAnimator, ColoringSummaryAnimator>();
        }
    }
}
