/*
 * Registers the Lightning room module with the container in two stages. Load registers only the
 * bootstrapper, the data converter and the info provider. The bootstrapper is handed
 * LoadAtBootstrap wrapped as a composition module, so the controllers, services, factories and
 * views are registered only when it runs. Some registrations are scoped to the matching "Bingo"
 * lifetime scope, and the views and the mini game are marked externally owned.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Lightning;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Communication.Services;
using BB.Bingo.RoomModules.Lightning.JackpotWidget;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.Bingo.RoomModules.Lightning.Powerup;
using BB.Bingo.RoomModules.Lightning.Powerup.Views;
using BB.Bingo.RoomModules.Lightning.PreRoundBffWidget;
using BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views;
using BB.Bingo.RoomModules.Lightning.Rank;
using BB.Bingo.RoomModules.Lightning.RoundSummary;
using BB.Bingo.RoomModules.Lightning.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Lightning
{
    /// <summary>
    /// Registers the Lightning feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class LightningModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public LightningModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// The bootstrapper is keyed to ILightningInfoProvider. Its ICompositionModule parameter is
        /// this module's LoadAtBootstrap, passed as a ModuleSource.
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ILightningInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<ILightningDataConverter, LightningDataConverter>();
            // One registration serves both ILightningInfoProvider and IModuleCollector, with one
            // instance per matching "Bingo" scope.
            builder.Register<ILightningInfoProvider, LightningInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        /// <summary>
        /// This runs only through the bootstrapper, so nothing registered here can be resolved
        /// before the module bootstraps.
        /// </summary>
        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<LightningModuleController, ILightningInfoProvider>>();
            // The layout view is resolved by its "BingoRoomLayout" name, not by type alone. The
            // power-up controller below uses the same name.
            builder.RegisterController<LightningModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The path resolver is one registration exposed as both the Lightning path resolver
            // and the mod sound path resolver, scoped to "Bingo".
            builder.Register<LightningPathResolver>().As<ILightningPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ILightningViewsFactory, LightningViewsFactory>();
            builder.RegisterController<LightningCardProgressBarController>();
            builder.Register<ILightningJackpotWidgetTooltipButtonComponent, LightningJackpotWidgetTooltipButtonComponent>();
            builder.Register<ILightningJackpotWidgetTooltipComponent, LightningJackpotWidgetTooltipComponent>();
            builder.Register<IRoundMiniGameFactory, LightningMiniGameFactory>();
            // The mini game and the views below are marked externally owned, which leaves their
            // disposal to whoever resolves them rather than to the container's scope.
            // LightningMiniGame itself disposes its reels in Dispose.
            builder.Register<LightningMiniGame>().ExternallyOwned();
            builder.Register<ILightningMiniGameReelsFactory, LightningMiniGameReelsFactory>();
            builder.Register<ILightningAnimator, LightningAnimator>();
            // The communication service is shared within each "Bingo" scope, like the info
            // provider.
            builder.Register<ILightningCommunicationService, LightningCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ILightningRewardViewFactory, LightningRewardViewFactory>();
            builder.Register<ILightningJackpotWinView, LightningJackpotWinView>().ExternallyOwned();
            builder.Register<ILightningMiniGameJackpotWidgetView, LightningMiniGameJackpotWidgetView>().ExternallyOwned();
            builder.Register<ILightningMiniGameView, LightningMiniGameView>().ExternallyOwned();
            builder.Register<ILightningMiniGameWinView, LightningMiniGameWinView>().ExternallyOwned();
            builder.Register<ILightningModFlyAnimView, LightningModFlyAnimView>().ExternallyOwned();
            builder.Register<ILightningPromoPopupView, LightningPromoPopupView>().ExternallyOwned();
            builder.Register<ILightningSymbolsView, LightningSymbolsView>().ExternallyOwned();
            builder.Register<ILightningCreditsRewardView, LightningCreditsRewardView>().ExternallyOwned();
            builder.Register<ILightningRegularRewardView, LightningRegularRewardView>().ExternallyOwned();
            builder.RegisterController<LightningPowerUpController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IPowerUpControllerFactory, LightningPowerUpControllerFactory>();
            builder.Register<ILightningPowerUpBarEffectView, LightningPowerUpBarEffectView>().ExternallyOwned();
            builder.RegisterController<LightningPreRoundBffWidgetController>();
            builder.Register<ILightningPreRoundBffWidgetView, LightningPreRoundBffWidgetView>().ExternallyOwned();
            builder.Register<ILightningPreRoundMaximizedWidgetView, LightningPreRoundMaximizedWidgetView>().ExternallyOwned();
            builder.Register<ILightningAnimationsFactory, LightningAnimationsFactory>();
            builder.Register<IModuleRankViewMobileFactory, LightningModuleRankViewFactoryMobile>();
            builder.Register<ILightningRankView, LightningRankViewMobile>().ExternallyOwned();
            // The round summary states factory is registered together with the LightningWinState
            // it can resolve.
            builder.Register<IRoundSummaryStatesSetFactory, LightningStatesFactory>();
            builder.Register<LightningWinState>();
            builder.Register<ILightningRewardContainerStateView, LightningRewardContainerStateView>().ExternallyOwned();
            builder.Register<ILightningRewardExplosionStateView, LightningRewardExplosionStateView>().ExternallyOwned();
            builder.Register<ILightningWinStateView, LightningWinStateView>().ExternallyOwned();
            // LightningJackpotWidgetController derives from the in-round controller and creates
            // the tooltip controller, so all three controllers must stay registered.
            builder.RegisterController<LightningJackpotWidgetController>();
            builder.RegisterController<LightningJackpotInRoundWidgetController>();
            builder.RegisterController<LightningJackpotWidgetTooltipController>();
            builder.RegisterController<LightningRoundCardsProgressBarsController>();
            builder.Register<ILightningCardProgressBarView, LightningCardProgressBarView>().ExternallyOwned();
            builder.Register<ILightningJackpotWidgetView, LightningJackpotWidgetView>().ExternallyOwned();
            builder.Register<ILightningFlyCardProgressBarView, LightningFlyCardProgressBarView>().ExternallyOwned();
        }
    }
}
