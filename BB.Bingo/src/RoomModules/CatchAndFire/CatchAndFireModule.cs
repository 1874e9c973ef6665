/*
 * Registers the CatchAndFire room module's services with the Ioc container in two stages. Load
 * registers only a module bootstrapper, two data converters and the info provider. The bulk of the
 * module (controllers, views, mini-game, path resolver, round-summary states and analytics) lives
 * in LoadAtBootstrap. LoadAtBootstrap is not called here; it is wrapped in a ModuleSource and
 * handed to the bootstrapper instead. The info provider and path resolver are scoped to the
 * "Bingo" lifetime scope, while view registrations are marked externally owned.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Communication.Analytics;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.CatchAndFire.PathResolver;
using BB.Bingo.RoomModules.CatchAndFire.PreRound;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Views;
using BB.Bingo.RoomModules.CatchAndFire.Round;
using BB.Bingo.RoomModules.CatchAndFire.Round.Views;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.CatchAndFire
{
    public class CatchAndFireModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is typed on ICatchAndFireInfoProvider. Its ICompositionModule
            // constructor parameter is supplied explicitly as a ModuleSource around
            // LoadAtBootstrap, so the deferred registrations reach it through that parameter.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICatchAndFireInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            
            builder.Register<ICatchAndFireDynamicToStaticModelConverter, CatchAndFireDynamicToStaticModelConverter>();
            builder.Register<ICatchAndFireDataConverter, CatchAndFireDataConverter>();

            // One registration is exposed under three interfaces. With
            // InstancePerMatchingLifetimeScope("Bingo"), requests for IModuleCollector,
            // ICatchAndFireInfoProvider or IModuleInfoProvider inside the same "Bingo"-tagged
            // scope share a single CatchAndFireInfoProvider instance.
            builder.Register<CatchAndFireInfoProvider>()
                   .As<IModuleCollector>()
                   .As<ICatchAndFireInfoProvider>()
                   .As<IModuleInfoProvider>()
                   .InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// Receives whatever builder the ModuleSource is invoked with, so these registrations land
        /// in that builder rather than in the one passed to Load.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The controller factory is parameterised on both the module controller type and the
            // info provider interface it is built from.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CatchAndFireModuleController, ICatchAndFireInfoProvider>>();

            // The IBingoRoomLayoutView constructor parameter is resolved from the registration
            // named "BingoRoomLayout" rather than by type alone. The three widget controllers
            // below repeat the same binding.
            builder.RegisterController<CatchAndFireModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<ICatchAndFireViewsFactory, CatchAndFireViewsFactory>();

            // As with the info provider, one instance per "Bingo" scope backs both
            // ICatchAndFirePathResolver and IModSoundPathResolver.
            builder.Register<CatchAndFirePathResolver>().As<ICatchAndFirePathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IRoundMiniGameFactory, CatchAndFireMiniGameFactory>();

            // The mini-game and every view registration in this method are marked externally
            // owned, which in this container style leaves their disposal to the code that resolves
            // them.
            builder.Register<CatchAndFireMiniGame>().ExternallyOwned();
            builder.RegisterController<CatchAndFireMiniGameController>();
            
            builder.RegisterController<CatchAndFirePreRoundProgressWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<CatchAndFireRoundSideWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<CatchAndFirePreRoundBffWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // Pre-round widget views. The same interface-to-class pattern continues below for the
            // mini-game, map, reward, tutorial, round-side and scrollable-map views.
            builder.Register<ICatchAndFirePreRoundProgressWidgetView, CatchAndFirePreRoundProgressWidgetView>().ExternallyOwned();
            builder.Register<ICatchAndFireProgressWidgetMilestoneView, CatchAndFireProgressWidgetMilestoneView>().ExternallyOwned();
            builder.Register<ICatchAndFirePreRoundFlyItemView, CatchAndFirePreRoundFlyItemView>().ExternallyOwned();
            builder.Register<ICatchAndFireBffOverCardSelectionView, CatchAndFireBffOverCardSelectionView>().ExternallyOwned();
            
            builder.Register<ICatchAndFireMiniGameView, CatchAndFireMiniGameView>().ExternallyOwned();
            builder.Register<ICatchAndFireTierContentView, CatchAndFireTierContentView>().ExternallyOwned();
            builder.Register<ICatchAndFireProgressBarMilestoneView, CatchAndFireProgressBarMilestoneView>().ExternallyOwned();
            builder.Register<ICatchAndFireMapMilestoneView, CatchAndFireMapMilestoneView>().ExternallyOwned();
            builder.Register<ICatchAndFireMapFinalMilestoneView, CatchAndFireMapFinalMilestoneView>().ExternallyOwned();
            builder.Register<ICatchAndFireMapFinalRewardsContainerView, CatchAndFireMapFinalRewardsContainerView>().ExternallyOwned();
            builder.Register<ICatchAndFireMilestoneRewardView, CatchAndFireMilestoneRewardView>().ExternallyOwned();
            builder.Register<ICatchAndFireFinalMilestoneRewardsContainerView, CatchAndFireFinalMilestoneRewardsContainerView>().ExternallyOwned();
            builder.Register<ICatchAndFireFinalMilestoneAdditionalRewardView, CatchAndFireFinalMilestoneAdditionalRewardView>().ExternallyOwned();
            builder.Register<ICatchAndFireExtraRewardsContainerView, CatchAndFireExtraRewardsContainerView>().ExternallyOwned();
            builder.Register<ICatchAndFireUnlockTierView, CatchAndFireUnlockTierView>().ExternallyOwned();

            builder.Register<ICatchAndFireTutorialPopupView, CatchAndFireTutorialPopupView>().ExternallyOwned();

            builder.Register<ICatchAndFirePreRoundTierContentView, CatchAndFirePreRoundTierContentView>().ExternallyOwned();
            builder.Register<ICatchAndFireMapCharacterView, CatchAndFireMapCharacterView>().ExternallyOwned();

            builder.Register<ICatchAndFireRoundSideWidgetView, CatchAndFireRoundSideWidgetView>().ExternallyOwned();
            builder.Register<ICatchAndFireBingoAnimationView, CatchAndFireBingoAnimationView>().ExternallyOwned();
            builder.Register<ICatchAndFireFlyItemView, CatchAndFireFlyItemView>().ExternallyOwned();

            builder.Register<ICatchAndFirePreRoundBffWidgetView, CatchAndFirePreRoundBffWidgetView>().ExternallyOwned();

            builder.Register<ICatchAndFirePreRoundMaximizedWidgetView, CatchAndFirePreRoundMaximizedWidgetView>().ExternallyOwned();
            builder.Register<ICatchAndFireScrollableMapSectionView, CatchAndFireScrollableMapSectionView>().ExternallyOwned();

            // Registered without ExternallyOwned or a scope qualifier, unlike the views around it.
            builder.Register<ICatchAndFireAnimator, CatchAndFireAnimator>();

            // Supplies this module's implementation of IRoundSummaryStatesSetFactory.
            builder.Register<IRoundSummaryStatesSetFactory, CatchAndFireStatesFactory>();

            // The three summary states are registered by concrete class only, so they resolve by
            // their own type and not through an interface.
            builder.Register<CatchAndFireCollectedItemsState>();
            builder.Register<CatchAndFirePhaseState>();
            builder.Register<CatchAndFireRewardsDispatcherState>();

            builder.Register<ICatchAndFireSummaryCollectedItemsView, CatchAndFireSummaryCollectedItemsView>().ExternallyOwned();
            builder.Register<ICatchAndFireSummaryPhaseView, CatchAndFireSummaryPhaseView>().ExternallyOwned();

            // Analytics is registered last, with no lifetime qualifier, alongside the other
            // deferred services.
            builder.Register<ICatchAndFireAnalytics, CatchAndFireAnalytics>();
        }
    }
}
