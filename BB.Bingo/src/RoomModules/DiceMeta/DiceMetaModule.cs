/*
 * Registers the dice-meta room module's services with the container. The module controller factory
 * is bound to the dice-meta controller and its info-provider interface. The info provider also
 * feeds module collection, and the path resolver answers the shared modifier path lookups. The
 * remaining registrations add the round-summary states, the tickets badge controller, the
 * pre-round widget controller and the two views they use.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.DiceMeta.BffWidget;
using BB.Bingo.RoomModules.DiceMeta.BffWidget.Views;
using BB.Bingo.RoomModules.DiceMeta.Common;
using BB.Bingo.RoomModules.DiceMeta.RoundSummary;
using BB.Bingo.RoomModules.DiceMeta.RoundSummary.Views;
using BB.Bingo.RoomModules.DiceMeta.TicketsIndicatorBadge;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DiceMeta
{
    internal class DiceMetaModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory,
                    ModuleControllerFactory<DiceMetaModuleController, IDiceMetaModuleInfoProvider>>();
            
            // The controller's IBingoRoomLayoutView argument is taken from the registration named
            // "BingoRoomLayout" rather than from a plain type lookup.
            builder.RegisterController<DiceMetaModuleController>()
                .WithResolveNamedParameter<IBingoRoomLayoutView>("BingoRoomLayout");
            
            // One registration exposed under both interfaces and scoped to the "Bingo" lifetime
            // scope, so the collector that receives module data and the provider the controller
            // reads are meant to be the same instance within that scope.
            builder.Register<DiceMetaModuleInfoProvider>()
                .As<IDiceMetaModuleInfoProvider>().As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // A single resolver type serves the dice-meta lookups and the shared pick, idle,
            // summary and sound path lookups.
            builder.Register<DiceMetaPathResolver>()
                .As<IDiceMetaPathResolver>()
                .As<IModPickPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModSummaryPathResolver>()
                .As<IModSoundPathResolver>();

            builder.Register<IDiceMetaViewsFactory, DiceMetaViewsFactory>();
            
            // Supplies the dice-meta set of round-summary states; DiceMetaProgressState is
            // registered by its concrete type so it can be resolved when that set is built.
            builder.Register<IRoundSummaryStatesSetFactory, DiceMetaStatesFactory>();
            builder.Register<DiceMetaProgressState>();

            builder.RegisterController<DiceMetaTicketsBuyCardIndicatorController>();

            builder.RegisterController<DiceMetaChallengePreRoundBffWidgetController>();
            
            // Both views are registered as externally owned, so their disposal is left to whoever
            // resolves them.
            builder.Register<IDiceMetaSummaryView, DiceMetaSummaryView>().ExternallyOwned();
            builder.Register<IDiceMetaPreRoundWidgetView, DiceMetaPreRoundWidgetView>().ExternallyOwned();
        }
    }
}
