/*
 * Registers the Hammer feature with the container in two steps. Load runs at composition and adds
 * only two things: the info provider, which also acts as a module collector, and a bootstrapper
 * that carries LoadAtBootstrap wrapped as a composition module. When that bootstrapper runs,
 * LoadAtBootstrap adds the animator, communication service, path resolver, factories,
 * round-summary states and views. It then picks the module controller and round bar for the
 * device's layout, reading the device info given to the constructor only at that later point.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Communication;
using BB.Bingo.RoomModules.Hammer.MiniGame.Factories;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder;
using BB.Bingo.RoomModules.Hammer.PreRoundBar;
using BB.Bingo.RoomModules.Hammer.RoundBar;
using BB.Bingo.RoomModules.Hammer.RoundSummary;
using BB.Bingo.RoomModules.Hammer.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Hammer
{
    /// <summary>
    /// Registers the Hammer feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class HammerModule : ICompositionModule
    {
        /// <summary>
        /// Kept from construction so that LoadAtBootstrap can choose the mobile or the desktop set
        /// of registrations when it runs.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public HammerModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper receives LoadAtBootstrap as its ICompositionModule parameter. The
            // rest of the feature's types are therefore registered only when the bootstrapper
            // invokes it, and none of them can be resolved before then.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHammerInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One provider per "Bingo"-tagged scope, also exposed as IModuleCollector, so the
            // collecting pass and the Hammer code share one instance and its data.
            builder.Register<IHammerInfoProvider, HammerInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IHammerAnimator, HammerAnimator>();
            builder.Register<IHammerCommunicationService, HammerCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            // A single resolver instance per "Bingo" scope answers every path interface listed
            // here. Idle, pick, sound, hide-animation and summary paths, as well as the Hammer's
            // own, all come from the same HammerPathResolver.
            builder.Register<HammerPathResolver>().As<IModIdlePathResolver>().As<IModPickPathResolver>().As<IModSoundPathResolver>().As<IModHideAnimPathResolver>().As<IModSummaryPathResolver>().As<IHammerPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IHammerViewsFactory, HammerViewsFactory>();
            builder.Register<IRoundMiniGameFactory, HammerMinigameFactory>();
            builder.Register<IHammerDragonComponent, HammerDragonComponent>();
            builder.Register<IHammerExternalRewardsContainerView, HammerExternalRewardsContainerView>().ExternallyOwned();
            builder.Register<IHammerLadderFireComponent, HammerLadderFireComponent>();
            builder.Register<IHammerLadderLevelComponent, HammerLadderLevelComponent>();
            builder.Register<IHammerLadderLevelsComponent, HammerLadderLevelsComponent>();
            builder.Register<IHammerLadderComponent, HammerLadderComponent>();
            builder.Register<IHammerMiniGameView, HammerMiniGameView>().ExternallyOwned();
            builder.Register<IHammerProgressBarComponent, HammerProgressBarComponent>();
            builder.Register<IHammerSmallRewardView, HammerSmallRewardView>().ExternallyOwned();
            builder.Register<IProgressBarIncreaseAnimView, ProgressBarIncreaseAnimView>().ExternallyOwned();
            // The pre-round bar controller receives the room layout view registered under the name
            // "BingoRoomLayout"; the round bar controllers below receive it the same way.
            builder.RegisterController<HammerPreRoundBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IHammerPreRoundBarView, HammerPreRoundBarView>().ExternallyOwned();
            builder.Register<IHammerRoundBarProgressRackComponent, HammerRoundBarProgressRackComponent>();
            builder.Register<HammerEggWinState>();
            builder.Register<HammerLadderWinState>();
            // Together with the two win states registered above, this factory gives the round
            // summary its Hammer-specific steps.
            builder.Register<IRoundSummaryStatesSetFactory, HammerStatesFactory>();
            builder.Register<IHammerEggRewardSummaryView, HammerEggRewardSummaryView>().ExternallyOwned();
            builder.Register<IHammerLadderRewardSummaryView, HammerLadderRewardSummaryView>().ExternallyOwned();
            builder.Register<IHammerSummarySmallRewardView, HammerSummarySmallRewardView>().ExternallyOwned();
            builder.Register<IHammerSummarySpecialBoxView, HammerSummarySpecialBoxView>().ExternallyOwned();

            // Mobile and desktop layouts each get their own controllers and views.
            if (_deviceInfo.IsMobileLayout())
            {
                // The factory's first type argument fixes which round bar controller the module
                // controller creates. The factory, the module controller registration and the
                // round bar types in each branch must therefore name the same round bar
                // controller.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<HammerModuleController<HammerRoundBarControllerMobile>, IHammerInfoProvider>>();
                builder.RegisterController<HammerModuleController<HammerRoundBarControllerMobile>>();
                builder.RegisterController<HammerRoundBarControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IHammerRoundBarViewMobile, HammerRoundBarViewMobile>().ExternallyOwned();
            }
            else
            {
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<HammerModuleController<HammerRoundBarControllerNotMobile>, IHammerInfoProvider>>();
                builder.RegisterController<HammerModuleController<HammerRoundBarControllerNotMobile>>();
                builder.RegisterController<HammerRoundBarControllerNotMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                // Only the desktop branch registers an indicators rack component; the mobile
                // branch registers just its own round bar view.
                builder.Register<IHammerRoundBarIndicatorsRackComponent, HammerRoundBarIndicatorsRackComponentNotMobile>();
                builder.Register<IHammerRoundBarView, HammerRoundBarViewNotMobile>().ExternallyOwned();
            }
        }
    }
}
