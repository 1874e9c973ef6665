/*
 * Registers the hidden-objects room module with the IoC container in two stages. Load registers a
 * module bootstrapper for IHiddenObjectsInfoProvider, the data converter and the info provider.
 * LoadAtBootstrap is not called from Load. It is wrapped in a ModuleSource and handed to the
 * bootstrapper, and it registers the controller factory, the module and child controllers, the
 * path resolver, the view types and the round-summary state types. Shared pieces, the info
 * provider and the path resolver, live once per lifetime scope tagged "Bingo".
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.HiddenObjects.Common;
using BB.Bingo.RoomModules.HiddenObjects.RoundSummary;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.HiddenObjects;

internal class HiddenObjectsModule : ICompositionModule
{
    public void Load(ContainerBuilder builder)
    {
        // The typed parameter is keyed on the ICompositionModule type, so the bootstrapper's
        // dependency of that type receives the ModuleSource wrapping LoadAtBootstrap.
        builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHiddenObjectsInfoProvider>>()
            .WithParameter(new TypedParameter(typeof(Features.Composition.Infra.ICompositionModule),
                new ModuleSource(LoadAtBootstrap)));

        builder.Register<IHiddenObjectsDataConverter, HiddenObjectsDataConverter>();

        // One instance per "Bingo" scope serves both IHiddenObjectsInfoProvider and
        // IModuleCollector, so data collected through one interface is read through the other.
        builder.Register<HiddenObjectsInfoProvider>()
            .As<IHiddenObjectsInfoProvider>()
            .As<IModuleCollector>()
            .InstancePerMatchingLifetimeScope("Bingo");
    }


    private static void LoadAtBootstrap(ContainerBuilder builder)
    {
        builder.Register<IModuleControllerFactory, ModuleControllerFactory<HiddenObjectsModuleController,
            IHiddenObjectsInfoProvider>>();

        // The controller's IBingoRoomLayoutView dependency is resolved from the registration named
        // "BingoRoomLayout".
        builder.RegisterController<HiddenObjectsModuleController>()
            .WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(Room.Common.Layout.IBingoRoomLayoutView),
                "BingoRoomLayout");

        // A single resolver object backs all five path-resolver interfaces within a "Bingo" scope.
        // The module controller uses it as IHiddenObjectsPathResolver for the bundle container of
        // its asset loader.
        builder.Register<HiddenObjectsPathResolver>()
            .As<IModPickPathResolver>()
            .As<IModSoundPathResolver>()
            .As<IModSummaryPathResolver>()
            .As<IModIdlePathResolver>()
            .As<IHiddenObjectsPathResolver>()
            .InstancePerMatchingLifetimeScope("Bingo");

        builder.Register<IHiddenObjectsViewsFactory, HiddenObjectsViewsFactory>();

        builder.RegisterController<BuyCardIndicator.HiddenObjectsBuyCardIndicatorController>();
        builder.RegisterController<StartMiniGameBadge.HiddenObjectsStartMiniGameBadgeController>();
        builder.RegisterController<PreRoundTopWidget.HiddenObjectsPreRoundTopWidgetController>();

        // The view registrations are ExternallyOwned, so the container does not dispose them.
        // Their users must, as HiddenObjectsStartMiniGameBadgeController.OnStop and
        // HiddenObjectsState do.
        builder.Register<StartMiniGameBadge.Views.IHiddenObjectsStartMiniGameContainerView,
                StartMiniGameBadge.Views.HiddenObjectsStartMiniGameContainerView>()
            .ExternallyOwned();

        builder.Register<StartMiniGameBadge.Views.IHiddenObjectsStartMiniGameBadgeView,
                StartMiniGameBadge.Views.HiddenObjectsStartMiniGameBadgeView>()
            .ExternallyOwned();

        builder.Register<PreRoundTopWidget.Views.IHiddenObjectsPreRoundTopWidgetView,
                PreRoundTopWidget.Views.HiddenObjectsPreRoundTopWidgetView>()
            .ExternallyOwned();

        builder.Register<RoundSummary.Views.IHiddenObjectsSummaryView, RoundSummary.Views.HiddenObjectsSummaryView>()
            .ExternallyOwned();

        builder.Register<HiddenObjectsState>();

        builder.Register<IRoundSummaryStatesSetFactory, HiddenObjectsStatesFactory>();
    }
}
