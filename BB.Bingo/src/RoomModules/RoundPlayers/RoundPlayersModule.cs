/*
 * Two registration stages for the RoundPlayers feature. Load registers the bootstrapper, which
 * wraps LoadAtBootstrap, together with the data converter and the info provider. LoadAtBootstrap,
 * which runs only through that bootstrapper, registers the path resolver, the player views and
 * their pool, the winners sorting strategy, and the two controllers. Unlike the Pyramid module,
 * the controllers here are the same on every device, and only the players table view is chosen by
 * layout.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Players;
using BB.Bingo.RoomModules.RoundPlayers.Players.Table;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using BB.Bingo.RoomModules.RoundPlayers.Players.Winners;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.RoundPlayers
{
    /// <summary>
    /// Registers the RoundPlayers feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class RoundPlayersModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public RoundPlayersModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The registrations in LoadAtBootstrap happen only when the bootstrapper for
            // IRoundPlayersInfoProvider runs it as a ModuleSource.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IRoundPlayersInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // The converter is available before bootstrapping, alongside the info provider, rather
            // than with the deferred registrations.
            builder.Register<IRoundPlayersDataConverter, RoundPlayersDataConverter>();
            // One provider per "Bingo" lifetime scope, exposed also as the module collector.
            builder.Register<IRoundPlayersInfoProvider, RoundPlayersInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            // One resolver per "Bingo" scope; the module controller builds its asset loader from
            // it.
            builder.Register<RoundPlayersPathResolver>().As<IRoundPlayersPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IRoundPlayersViewsFactory, RoundPlayersViewsFactory>();
            builder.Register<IPlayerViewProvider, PlayerViewProvider>();
            builder.Register<IPlayersTableComponent, PlayersTableComponent>();
            builder.Register<IPlayersTableViewProvider, PlayersTableViewProvider>();
            builder.Register<IBadgeView, BadgeView>().ExternallyOwned();
            builder.Register<IPlayerView, PlayerView>().ExternallyOwned();
            builder.Register<IRoundPlayersBoardView, RoundPlayersBoardView>().ExternallyOwned();
            builder.Register<IPlayerViewsPool, PlayerViewsPool>();
            builder.Register<IWinnersSortingStrategy, WinnersSortingStrategy>();
            // The factory creates RoundPlayersModuleController for the module identified through
            // IRoundPlayersInfoProvider.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RoundPlayersModuleController, IRoundPlayersInfoProvider>>();
            builder.RegisterController<RoundPlayersModuleController>();
            // The layout view passed to RoundPlayersController is resolved by the name
            // "BingoRoomLayout".
            builder.RegisterController<RoundPlayersController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // The players table has a view of its own on mobile and on desktop layouts.
            if (_deviceInfo.IsMobileLayout())
            {
                // Externally owned like the other views; only this registration differs between
                // layouts.
                builder.Register<IRoundPlayersTableView, RoundPlayersTableViewMobile>().ExternallyOwned();
            }
            else
            {
                builder.Register<IRoundPlayersTableView, RoundPlayersTableViewNotMobile>().ExternallyOwned();
            }
        }
    }
}
