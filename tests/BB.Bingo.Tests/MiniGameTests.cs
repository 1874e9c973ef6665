using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Minigame.Common;
using BB.Bingo.Room.Common.Layout;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class MiniGameTests
    {
        /// <summary>The room's mini-game command (story trail, gems cards, women soccer) hides the room layout while the game plays and shows it again after.</summary>
        [Fact]
        public async Task A_mini_game_plays_with_the_room_layout_hidden()
        {
            using (var room = new BingoScope(new RoomServer()))
            {
                var layout = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout");
                var play = new TaskCompletionSource<bool>();
                var shown = room.Scope.Resolve<IShowBingoMiniGameCommand>().ExecuteAsync(Defaults<IBingoMiniGame>.With(("PlayGameAsync", (Task)play.Task)), null, CancellationToken.None);

                Assert.False(layout.Content.Visible);
                play.SetResult(true);
                await shown;
                Assert.True(layout.Content.Visible);
            }
        }
    }
}
