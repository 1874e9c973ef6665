using System.Threading.Tasks;
using BB.App.Map;
using BB.Commands;
using BB.Features.InGameNotifications;
using Ioc;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.App.Tests
{
    public class LobbyNotificationsTests
    {
        /// <summary>
        /// The map's lobby banners (LobbyNotificationsController, which MapModule registers; only the older Facelift map panel,
        /// left out of the build, creates it) show on the lobby's own
        /// notifications manager, the one MapModule registers under "LobbyNotificationsManager": closing the lobby
        /// disposes that one and leaves the player's shared manager (the HUD's in-game notifications) working.
        /// </summary>
        [Fact]
        public Task The_lobby_banners_show_on_the_lobbys_own_notifications_manager_and_closing_the_lobby_leaves_the_players_one() =>
            MapAndGamesTests.InPlayerScope(b => { }, (game, auth, hud, viewContext, canvas, selected) =>
            {
                var players = auth.Resolve<IInGameNotificationsManager>();
                var lobbyCanvas = new ContainerNode(game);
                var lobby = auth.Resolve<ICreateControllerCommand>().CreateAndAddController<LobbyNotificationsController>(hud, null, viewContext, lobbyCanvas);

                var shown = Assert.Single(lobbyCanvas.Children);
                Assert.NotSame(players.Canvas, shown);
                lobby.Dispose();
                Assert.False(players.Canvas.IsDisposed);
                return Task.CompletedTask;
            });
    }
}
