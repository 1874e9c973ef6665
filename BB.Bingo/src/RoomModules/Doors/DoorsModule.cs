/*
 * Wires the Doors feature into the container. Load registers only the bootstrapper and the info
 * provider. LoadAtBootstrap, handed to the bootstrapper as a module source, registers everything
 * else later. That covers the round summary states, communication service, views and mini game
 * parts, plus mobile or desktop progress bar controllers and views, chosen by the device layout at
 * that time.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Doors.BuyCardIndicator;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.Common.Communication.Services;
using BB.Bingo.RoomModules.Doors.MiniGame;
using BB.Bingo.RoomModules.Doors.MiniGame.Factories;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using BB.Bingo.RoomModules.Doors.PreRoundProgressBar;
using BB.Bingo.RoomModules.Doors.RoundProgressBar;
using BB.Bingo.RoomModules.Doors.RoundSummary;
using BB.Bingo.RoomModules.Doors.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Doors
{
    /// <summary>
    /// Registers the Doors feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class DoorsModule : ICompositionModule
    {
        /// <summary>
        /// Needed only when LoadAtBootstrap chooses between mobile and desktop registrations.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public DoorsModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper takes LoadAtBootstrap as its ICompositionModule parameter, so none
            // of those registrations exist until it runs.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IDoorsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One provider per Bingo scope, also exposed as IModuleCollector.
            builder.Register<IDoorsInfoProvider, DoorsInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // Round summary registrations: the states set factory, DoorsWinState and the summary's
            // views.
            builder.Register<IRoundSummaryStatesSetFactory, DoorsStatesFactory>();
            builder.Register<DoorsWinState>();
            builder.Register<IDoorsSummaryProgressView, DoorsSummaryProgressView>().ExternallyOwned();
            builder.Register<IDoorsSummaryWinView, DoorsSummaryWinView>().ExternallyOwned();
            builder.Register<IRewardContainerStateView, RewardContainerStateView>().ExternallyOwned();
            builder.RegisterController<DoorsBuyCardIndicatorController>();
            // One instance per Bingo scope, so all Doors controllers in a room share one
            // communication service.
            builder.Register<IDoorsCommunicationService, DoorsCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            // One registration under two interfaces, so Doors paths and mod sounds come from the
            // same scoped resolver.
            builder.Register<DoorsPathResolver>().As<IDoorsPathResolver>().As<IModSoundPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IDoorsViewsFactory, DoorsViewsFactory>();
            // Doors views are externally owned, so disposing them is left to the code that creates
            // them.
            builder.Register<IDoorsBubbleClickView, DoorsBubbleClickView>().ExternallyOwned();
            // The level bar and reward panel components are not marked externally owned, unlike
            // the views around them.
            builder.Register<IDoorsLevelBarComponent, DoorsLevelBarComponent>();
            builder.Register<IDoorsMiniGameView, DoorsMiniGameView>().ExternallyOwned();
            builder.Register<IDoorsMultiplierView, DoorsMultiplierView>().ExternallyOwned();
            builder.Register<IDoorsRewardPanelComponent, DoorsRewardPanelComponent>();
            // The mini game: its factory (the room's mini game factories create it when the round
            // brings one), views factory, world view, animator and pick manager factory.
            builder.Register<IRoundMiniGameFactory, DoorsMiniGameFactory>();
            // The mini game itself is externally owned, so the container leaves its disposal to
            // whoever creates it.
            builder.Register<DoorsMiniGame>().ExternallyOwned();
            builder.Register<IDoorsMiniGameViewsFactory, DoorsMiniGameViewsFactory>();
            builder.Register<IDoorsWorldView, DoorsWorldView>().ExternallyOwned();
            builder.Register<IDoorsAnimator, DoorsAnimator>();
            builder.Register<IDoorsPickManagerFactory, DoorsPickManagerFactory>();

            // Mobile and desktop layouts each get their own controllers and views.
            if (_deviceInfo.IsMobileLayout())
            {
                // The module controller and its factory are both closed over the mobile pre-round
                // and round bar controllers, and each controller receives the layout view named
                // BingoRoomLayout.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<DoorsModuleController<DoorsPreRoundProgressBarControllerMobile, DoorsRoundProgressBarControllerMobile>, IDoorsInfoProvider>>();
                builder.RegisterController<DoorsModuleController<DoorsPreRoundProgressBarControllerMobile, DoorsRoundProgressBarControllerMobile>>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterController<DoorsPreRoundProgressBarControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                // Mobile bar views register under their own interfaces,
                // IDoorsPreRoundProgressBarViewMobile and IDoorsRoundProgressBarViewMobile, unlike
                // the desktop branch.
                builder.Register<IDoorsPreRoundProgressBarViewMobile, DoorsPreRoundProgressBarViewMobile>().ExternallyOwned();
                builder.RegisterController<DoorsRoundProgressBarControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IDoorsRoundProgressBarViewMobile, DoorsRoundProgressBarViewMobile>().ExternallyOwned();
            }
            else
            {
                // The desktop branch mirrors the mobile one with NotMobile controllers, but
                // registers its views under the general IDoorsPreRoundProgressBarView and
                // IDoorsRoundProgressBarView interfaces.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<DoorsModuleController<DoorsPreRoundProgressBarControllerNotMobile, DoorsRoundProgressBarControllerNotMobile>, IDoorsInfoProvider>>();
                builder.RegisterController<DoorsModuleController<DoorsPreRoundProgressBarControllerNotMobile, DoorsRoundProgressBarControllerNotMobile>>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterController<DoorsPreRoundProgressBarControllerNotMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IDoorsPreRoundProgressBarView, DoorsPreRoundProgressBarViewNotMobile>().ExternallyOwned();
                builder.RegisterController<DoorsRoundProgressBarControllerNotMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IDoorsRoundProgressBarView, DoorsRoundProgressBarViewNotMobile>().ExternallyOwned();
            }
        }
    }
}
