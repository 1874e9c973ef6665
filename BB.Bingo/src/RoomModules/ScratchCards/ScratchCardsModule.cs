/*
 * Registers the scratch-cards module with the container in two stages. Load registers a module
 * bootstrapper, the info provider and the data converter right away. It hands LoadAtBootstrap to
 * the bootstrapper as a ModuleSource, so the remaining registrations run only when the
 * bootstrapper loads them. The info provider and the path resolver are each shared as one instance
 * per "Bingo" lifetime scope, so module data collection and the module controller work on the same
 * objects.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.RoomModules.ScratchCards.BuyCardsScreen.IndicatorBadge;
using BB.Bingo.RoomModules.ScratchCards.RoundSummary;
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge;
using BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views;
using BB.Features.Composition.Infra;
using Ioc;
using BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget.Views;

namespace BB.Bingo.RoomModules.ScratchCards
{
    internal class ScratchCardsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The TypedParameter fills the bootstrapper's ICompositionModule argument with the
            // deferred registrations in LoadAtBootstrap.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IScratchCardsInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One instance is exposed under two interfaces and scoped to the "Bingo" tag. The
            // object that collects module data is therefore the same one whose InfoModel the
            // controller reads.
            builder.Register<ScratchCardsInfoProvider>()
                   .As<IModuleCollector>()
                   .As<IScratchCardsInfoProvider>()
                   .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IScratchCardsDataConverter, ScratchCardsDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            #region Bootstrap
            
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<ScratchCardsModuleController, IScratchCardsInfoProvider>>();
            // The room layout view argument is resolved by the name "BingoRoomLayout" rather than
            // by its type alone.
            builder.RegisterController<ScratchCardsModuleController>().WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
            
            // A single resolver instance answers the idle, pick, sound and summary path lookups as
            // well as the module's own resolver interface. The controller builds its asset loader
            // from this resolver.
            builder.Register<ScratchCardsPathResolver>()
                .As<Room.Common.Mods.PathResolvers.IModIdlePathResolver>()
                .As<Room.Common.Mods.PathResolvers.IModPickPathResolver>()
                .As<Room.Common.Mods.PathResolvers.IModSoundPathResolver>()
                .As<Room.Common.Mods.PathResolvers.IModSummaryPathResolver>()
                .As<IScratchCardsPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            #endregion
            
            #region Round Summary
            
            builder.Register<IRoundSummaryStatesSetFactory, ScratchCardsStatesFactory>();
            builder.Register<ScratchCardsState>();
            // The view registrations in this method are marked ExternallyOwned, which leaves their
            // disposal to whoever uses them rather than to the container.
            builder.Register<IScratchCardsSummaryAnimView, ScratchCardsSummaryAnimView>().ExternallyOwned();

            #endregion
            
            #region BuyCards

            builder.RegisterController<ScratchCardsBuyCardIndicatorController>();

            #endregion
            
            // These are the view factories and child controllers that ScratchCardsModuleController
            // creates for the start badge and the pre-round top widget.
            builder.Register<IScratchCardsViewFactory, ScratchCardsViewFactory>();
            builder.Register<IScratchCardsStartMiniGameView, ScratchCardsStartMiniGameView>().ExternallyOwned();
            builder.Register<IScratchCardsMiniGameContainerView, ScratchCardsMiniGameContainerView>().ExternallyOwned();
            builder.Register<IScratchCardsPreRoundTopWidgetView, ScratchCardsPreRoundTopWidgetView>().ExternallyOwned();
            builder.Register<IScratchCardsStartMiniGameViewsFactory, ScratchCardsStartMiniGameViewsFactory>();
            builder.RegisterController<ScratchCardsStartMiniGameBadgeController>();
            builder.RegisterController<PreRoundTopWidget.ScratchCardsPreRoundTopWidgetController>();
        }
    }
}
