/*
 * Registers the Thanksgiving room feature with the IoC container in two stages. Load registers
 * only the info provider, the data converter and a module bootstrapper, and hands that
 * bootstrapper the private LoadAtBootstrap method, wrapped in a ModuleSource, as its
 * ICompositionModule parameter. LoadAtBootstrap then registers the controller factory,
 * controllers, network layer, path resolver, views, mini-game and round-summary states. Which
 * parameters the pre-round modes widget controller receives depends on the device layout, read
 * from the IDeviceInfo captured at construction.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Api;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Service;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget.Views;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views;
using BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar;
using BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Thanksgiving
{
    internal class ThanksgivingModule : ICompositionModule
    {
        /// <summary>
        /// Kept because LoadAtBootstrap reads the layout after the constructor has returned, not
        /// during Load.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public ThanksgivingModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }
        
        public void Load(ContainerBuilder builder)
        {
            // The provider is also exposed as IModuleCollector, with one instance per lifetime
            // scope tagged "Bingo". Within a room scope, consumers of either service therefore
            // share a single provider.
            builder.Register<IThanksgivingInfoProvider, ThanksgivingInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IThanksgivingDataConverter, ThanksgivingDataConverter>();

            // LoadAtBootstrap is not called here. It travels as a TypedParameter, so the
            // bootstrapper generic over IThanksgivingInfoProvider receives it wherever it asks for
            // an ICompositionModule.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IThanksgivingInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
        }

        /// <summary>
        /// Holds every registration beyond the three in Load. It reaches the bootstrapper through
        /// Load, so it runs on a builder the bootstrapper supplies.
        /// </summary>
        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<ThanksgivingModuleController, IThanksgivingInfoProvider>>();
            // The named parameter makes the controller receive the IBingoRoomLayoutView registered
            // as "BingoRoomLayout" rather than another registration of that type. Each controller
            // below that takes a layout view uses the same name.
            builder.RegisterController<ThanksgivingModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            builder.Register<IThanksgivingApi, ThanksgivingApi>();
            // Unlike the API on the previous line, which keeps default lifetime, the communication
            // service is shared per "Bingo" scope.
            builder.Register<IThanksgivingCommunicationService, ThanksgivingCommunicationService>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IThanksgivingViewsFactory, ThanksgivingViewsFactory>();
            // Also exposed as IModSoundPathResolver, so one per-scope instance answers both path
            // lookups and sound path lookups.
            builder.Register<IThanksgivingPathResolver, ThanksgivingPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");

            builder.RegisterController<ThanksgivingPreRoundProgressWidgetController>();
            builder.RegisterController<ThanksgivingPreRoundBffWidgetController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<ThanksgivingRoundFeatureBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            // On a mobile layout the modes widget controller also gets the
            // ITopRankAddingItemStrategy named "OverRoomTopRankAddingItemStrategy". The other
            // branch names only the layout view and makes no named choice for that strategy.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.RegisterController<ThanksgivingPreRoundModesWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout")
                    .WithResolveNamedParameter(typeof(ITopRankAddingItemStrategy), "OverRoomTopRankAddingItemStrategy");
            }
            else
            {
                builder.RegisterController<ThanksgivingPreRoundModesWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }

            builder.Register<IRoundMiniGameFactory, ThanksgivingMiniGameFactory>();
            // With ExternallyOwned the container does not dispose these instances when a scope
            // ends, so whoever resolves them owns their cleanup. The same holds for every view
            // registered after this line.
            builder.Register<ThanksgivingMiniGame>().ExternallyOwned();
            builder.Register<IThanksgivingMiniGameView, ThanksgivingMiniGameView>().ExternallyOwned();
            builder.Register<IThanksgivingMiniGameContentView, ThanksgivingMiniGameContentView>().ExternallyOwned();
            builder.Register<IThanksgivingMiniGameMilestoneView, ThanksgivingMiniGameMilestoneView>().ExternallyOwned();
            builder.Register<IThanksgivingMiniGameWheelFlyingCornsView, ThanksgivingMiniGameWheelFlyingCornsView>().ExternallyOwned();
            builder.Register<IThanksgivingMiniGameBoosterFlyingCornsView, ThanksgivingMiniGameBoosterFlyingCornsView>().ExternallyOwned();
            builder.Register<IThanksgivingMilestoneView, ThanksgivingPreRoundMilestoneView>().ExternallyOwned();
            builder.Register<IThanksgivingMiniGameExplosion, ThanksgivingMiniGameExplosion>().ExternallyOwned();
            builder.Register<IThanksgivingMidgetMilestoneView, ThanksgivingMidgetMilestoneView>().ExternallyOwned();
            builder.Register<IThanksgivingCharacterFollowerView, ThanksgivingCharacterFollowerView>().ExternallyOwned();
            builder.Register<IThanksgivingPreRoundModesWidgetView, ThanksgivingPreRoundModesWidgetView>().ExternallyOwned();
            builder.Register<IThanksgivingPreRoundProgressWidgetView, ThanksgivingPreRoundProgressWidgetView>().ExternallyOwned();
            builder.Register<IThanksgivingPreRoundMaximizedPopupView, ThanksgivingPreRoundMaximizedPopupView>().ExternallyOwned();
            builder.Register<IThanksgivingPreRoundMaximizedContentView, ThanksgivingPreRoundMaximizedContentView>().ExternallyOwned();
            builder.Register<IThanksgivingProgressWidgetMilestoneView, ThanksgivingProgressWidgetMilestoneView>().ExternallyOwned();
            builder.Register<IThanksgivingRoundFeatureBarView, ThanksgivingRoundFeatureBarView>().ExternallyOwned();
            builder.Register<IThanksgivingRoundFeatureBarContentView, ThanksgivingRoundFeatureBarContentView>().ExternallyOwned();
            builder.Register<IThanksgivingBingoAnimationView, ThanksgivingBingoAnimationView>().ExternallyOwned();
            builder.Register<IThanksgivingWheelSectorIndicatorView, ThanksgivingWheelSectorIndicatorView>().ExternallyOwned();
            builder.Register<IThanksgivingPreRoundBffWidgetView, ThanksgivingPreRoundBffWidgetView>().ExternallyOwned();
            // Unlike the views around it, the wheel controller goes through RegisterController and
            // is not marked externally owned.
            builder.RegisterController<ThanksgivingMiniGameWheelController>();
            builder.Register<IThanksgivingAnimator, ThanksgivingAnimator>();
            
            // The states factory is exposed through the shared round-summary interface. The two
            // states that follow are registered by concrete class, so they are resolved by class
            // type.
            builder.Register<IRoundSummaryStatesSetFactory, ThanksgivingStatesFactory>();
            builder.Register<ThanksgivingProgressState>();
            builder.Register<ThanksgivingGrandRewardsState>();
            // Round-summary views follow the same externally owned rule as the mini-game and
            // widget views above.
            builder.Register<IThanksgivingSummaryProgressView, ThanksgivingSummaryProgressView>().ExternallyOwned();
            builder.Register<IThanksgivingSummaryRewardBoxView, ThanksgivingSummaryRewardBoxView>().ExternallyOwned();
            builder.Register<IThanksgivingSummaryGrandMilestoneRewardsView, ThanksgivingSummaryGrandRewardsView>().ExternallyOwned();
            builder.Register<IThanksgivingSummaryRowRewardView, ThanksgivingSummaryRowRewardView>().ExternallyOwned();
            builder.Register<IThanksgivingSummaryRowAdditionalRewardView, ThanksgivingSummaryRowAdditionalRewardView>().ExternallyOwned();
        }
    }
}
