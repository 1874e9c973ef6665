/*
 * Registers the bingo progressive module with the IoC container in two stages. Load adds only what
 * is needed before the module starts: a bootstrapper, the shared info provider, a data converter
 * and two promo providers. The bootstrapper receives the rest as a ModuleSource wrapping
 * LoadAtBootstrap. That second stage registers the module controller and its factory, the path
 * resolver, the widget and round-progress controllers, every view, the round summary states and
 * analytics. Views are registered as externally owned. Controllers that place content in the room
 * layout get the layout view resolved by the "BingoRoomLayout" name.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.BingoProgressive.Common;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget;
using BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar;
using BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views;
using BB.Bingo.RoomModules.BingoProgressive.RoundSummary;
using BB.Bingo.RoomModules.BingoProgressive.RoundSummary.Views;
using BB.Features.Composition.Infra;
using BB.Features.CityEvents.Models;
using Ioc;

namespace BB.Bingo.RoomModules.BingoProgressive
{
    /// <summary>
    /// Provides ioc registrations for BingoProgressive module
    /// </summary>
    public class BingoProgressiveModule : ICompositionModule
    {
        /// <summary>
        /// Load ioc registrations
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper receives LoadAtBootstrap, wrapped as an ICompositionModule, instead
            // of having its registrations applied here. Those registrations are therefore handed
            // to the bootstrapper rather than added to this builder directly.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBingoProgressiveInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // The same provider instance serves as both IBingoProgressiveInfoProvider and
            // IModuleCollector, with one instance per lifetime scope tagged "Bingo".
            builder.Register<IBingoProgressiveInfoProvider, BingoProgressiveInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IBingoProgressiveDataConverter, BingoProgressiveDataConverter>();

            // Each call maps a room event type to its promo type. There is one mapping for the
            // progressive event and one for the chest event.
            builder.RegisterBasicPromoProvider(RoomEventTypes.bingoProgressive, PromoType.BingoProgressive);
            builder.RegisterBasicPromoProvider(RoomEventTypes.bingoProgressiveChest, PromoType.BingoProgressiveChest);
        }

        /// <summary>
        /// Second-stage registrations, run only through the ModuleSource given to the bootstrapper
        /// above.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The factory builds BingoProgressiveModuleController for the module described by
            // IBingoProgressiveInfoProvider.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BingoProgressiveModuleController, IBingoProgressiveInfoProvider>>();
            // The controller's IBingoRoomLayoutView dependency is taken from the registration
            // named "BingoRoomLayout", not from an unnamed one.
            builder.RegisterController<BingoProgressiveModuleController>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IBingoProgressiveViewsFactory, BingoProgressiveViewsFactory>();
            // One resolver per "Bingo" scope answers both module asset path lookups and sound path
            // lookups. The module controller also uses it as the bundles container for its asset
            // loader.
            builder.Register<BingoProgressivePathResolver>()
                .As<IBingoProgressivePathResolver>()
                .As<IModSoundPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.RegisterController<BingoProgressivePreRoundProgressWidgetController>();
            // Views from here on are marked externally owned, leaving their disposal to whoever
            // holds them rather than to the container.
            builder.Register<IBingoProgressivePreRoundProgressWidgetHolderView, BingoProgressivePreRoundProgressWidgetHolderView>()
                .ExternallyOwned();
            builder.Register<IBingoProgressivePreRoundProgressWidgetView, BingoProgressivePreRoundProgressWidgetView>()
                .ExternallyOwned();
            builder.Register<IMilestoneProgressView, MilestoneProgressView>()
                .ExternallyOwned();
            builder.Register<IMilestoneItemView, MilestoneItemView>()
                .ExternallyOwned();
            builder.Register<IMilestoneProgressCharacterView, MilestoneProgressCharacterView>()
                .ExternallyOwned();
            builder.Register<IMilestoneExpandedItemView, MilestoneExpandedItemView>()
                .ExternallyOwned();
            builder.Register<IMilestoneExpandedProgressView, MilestoneExpandedProgressView>()
                .ExternallyOwned();
            builder.Register<IJackpotItemView, JackpotItemView>()
                .ExternallyOwned();
            builder.Register<IJackpotExpandedItemView, JackpotExpandedItemView>()
                .ExternallyOwned();

            // Uses the same named layout parameter as the module controller.
            builder.RegisterController<BingoProgressivePreRoundUpgradeWidgetController>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IBingoProgressivePreRoundUpgradeWidgetView, BingoProgressivePreRoundUpgradeWidgetView>()
                .ExternallyOwned();

            // Adds the progressive state set to the round summary state machine.
            // BingoProgressiveState is registered as a concrete type so it can be resolved
            // directly.
            builder.Register<IRoundSummaryStatesSetFactory, BingoProgressiveStatesFactory>();
            builder.Register<BingoProgressiveState>();

            builder.Register<IBingoProgressiveSummaryView, BingoProgressiveSummaryView>()
                .ExternallyOwned();

            builder.Register<IBingoProgressiveRoundProgressBarView, BingoProgressiveRoundProgressBarView>()
                .ExternallyOwned();
            builder.Register<IBingoProgressiveBingoAnimationView, BingoProgressiveBingoAnimationView>()
                .ExternallyOwned();
            builder.Register<IBingoProgressiveMapSectionView, BingoProgressiveMapSectionView>()
                .ExternallyOwned();

            // The in-round progress bar controller also resolves the named room layout.
            builder.RegisterController<BingoProgressiveRoundProgressController>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IBingoProgressiveAnalytics, BingoProgressiveAnalytics>();

            builder.Register<IBingoProgressiveRoadProgressView, BingoProgressiveRoadProgressView>()
                .ExternallyOwned();
        }
    }
}
