/*
 * Registration happens in two stages. Load adds only what is needed before the room's modules are
 * known, and it hands LoadAtBootstrap to the module bootstrapper as a composition module.
 * LoadAtBootstrap then registers the controller factory, the shared animator and views factory, a
 * path resolver, and the controllers, views and states for the pre-round widget, map, mini game,
 * purchase, round feature bar and round summary. Controllers go through RegisterController. Most
 * views and the mini game object are externally owned, while services and round summary states
 * keep the container's default ownership.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Map;
using BB.Bingo.RoomModules.Bee.Map.Views;
using BB.Bingo.RoomModules.Bee.MiniGame;
using BB.Bingo.RoomModules.Bee.MiniGame.Purchase;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.PreRoundWidget;
using BB.Bingo.RoomModules.Bee.RoundFeatureBar;
using BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Bee.RoundSummary;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Bee
{
    /// <summary>
    /// Registers the bee room feature. Only the bootstrapper, converter and info provider register
    /// eagerly; the rest loads through LoadAtBootstrap once the room's modules name the bee.
    /// </summary>
    public class BeeModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The TypedParameter makes the bootstrapper receive a ModuleSource wrapping
            // LoadAtBootstrap for its ICompositionModule constructor argument. This is how the
            // deferred registrations reach it.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBeeInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // The converter uses the container's default lifetime and is available before
            // bootstrap.
            builder.Register<IBeeDataConverter, BeeDataConverter>();

            // One info provider per "Bingo" scope, registered as a module collector too so the
            // same instance serves both roles.
            builder.Register<IBeeInfoProvider, BeeInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// LoadAtBootstrap only adds registrations to the builder it is given, and it runs only
        /// when the bootstrapper invokes the ModuleSource.
        /// </summary>
        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The controller factory is tied to IBeeInfoProvider, the same type the bootstrapper
            // above is closed over.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BeeModuleController, IBeeInfoProvider>>();
            builder.RegisterController<BeeModuleController>();
            builder.Register<IBeeViewsFactory, BeeViewsFactory>();
            builder.Register<IBeeAnimator, BeeAnimator>();

            // One resolver per "Bingo" scope serves the bee's paths and its sound paths.
            builder.Register<BeePathResolver>()
                .As<IBeePathResolver>()
                .As<IModSoundPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            //PRE ROUND
            builder.RegisterController<BeePreRoundWidgetController>();
            // The map controller is registered alongside the pre-round widget's controller.
            builder.RegisterController<BeeMapController>();
            // Views are externally owned, so the container never disposes them; their controllers
            // must.
            builder.Register<IBeePreRoundWidgetView, BeePreRoundWidgetView>().ExternallyOwned();
            builder.Register<IBeeMapPopupView, BeeMapPopupView>().ExternallyOwned();
            builder.Register<IBeeMapMilestoneView, BeeMapMilestoneView>().ExternallyOwned();
            builder.Register<IBeeCharacterView, BeeCharacterView>().ExternallyOwned();
            builder.Register<IBeeScrollableMapSectionView, BeeScrollableMapSectionView>().ExternallyOwned();

            //MINIGAME
            builder.Register<IRoundMiniGameFactory, BeeMiniGameFactory>();
            // The mini game object is registered by its concrete type and is externally owned like
            // the views, so the code that resolves it has to dispose it.
            builder.Register<BeeMiniGame>().ExternallyOwned();
            builder.RegisterController<BeeMiniGameController>();
            builder.Register<IBeeMiniGameView, BeeMiniGameView>().ExternallyOwned();
            builder.Register<IBeeMilestoneView, BeeMilestoneView>().ExternallyOwned();
            builder.Register<IBeeAdditionalMilestoneView, BeeAdditionalMilestoneView>().ExternallyOwned();
            builder.Register<IBeeAdditionalRewardView, BeeAdditionalRewardView>().ExternallyOwned();
            builder.Register<IBeeFinalMilestoneView, BeeFinalMilestoneView>().ExternallyOwned();
            builder.Register<IBeeLivesReplenishmentView, BeeLivesReplenishmentView>().ExternallyOwned();
            builder.Register<IBeeTryAgainPopupView, BeeTryAgainPopupView>().ExternallyOwned();
            builder.Register<IBeeTutorialPopupView, BeeTutorialPopupView>().ExternallyOwned();

            //PURCHASE
            builder.RegisterController<BeePurchaseController>();
            // The decorator and close handler keep default ownership, so the container, not their
            // users, is responsible for disposing them.
            builder.Register<IBeePurchaseFeatureDecorator, BeePurchaseFeatureDecorator>();
            builder.Register<IBeePurchasePopupCloseActionHandler, BeePurchasePopupCloseActionHandler>();
            builder.Register<IBeePurchasePopupView, BeePurchasePopupView>().ExternallyOwned();

            //ROUND FEATURE BAR
            builder.RegisterController<BeeRoundFeatureBarController>();
            builder.Register<IBeeRoundFeatureBarView, BeeRoundFeatureBarView>().ExternallyOwned();
            builder.Register<IBeeRoundFeatureBarContentView, BeeRoundFeatureBarContentView>().ExternallyOwned();
            builder.Register<IBeeBingoAnimationView, BeeBingoAnimationView>().ExternallyOwned();
            builder.Register<IBeeBingoAnimationFlyItemView, BeeBingoAnimationFlyItemView>().ExternallyOwned();

            //ROUND SUMMARY
            builder.Register<BeeWinState>();
            builder.Register<BeeProgressState>();
            builder.Register<BeeRewardContainersState>();
            builder.Register<IBeeWinStateView, BeeWinStateView>().ExternallyOwned();
            builder.Register<IBeeProgressStateView, BeeProgressStateView>().ExternallyOwned();
            builder.Register<IBeeRewardContainersStateView, BeeRewardContainersStateView>().ExternallyOwned();
            builder.Register<IBeeRewardContainerView, BeeRewardContainerView>().ExternallyOwned();
            builder.Register<IBeeChestRewardContainerView, BeeChestRewardContainerView>().ExternallyOwned();
            builder.Register<IBeeRewardExplosionStateView, BeeRewardExplosionStateView>().ExternallyOwned();
        }
    }
}
