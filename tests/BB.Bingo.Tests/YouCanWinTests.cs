using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.YouCanWin;
using BB.Bingo.RoomModules.YouCanWin.Board;
using BB.Bingo.RoomModules.YouCanWin.Board.Views;
using BB.Bingo.RoomModules.YouCanWin.Common;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.Communication;
using BB.Features.User.Avatar.Views;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class YouCanWinTests
    {
        /// <summary>
        /// A player who joins a round that others have already won places in sees the board reveal those winners one by
        /// one; another player who wins a place while the board reveals them leaves the board and the room running. (On
        /// one thread, as the game runs its frames: an error in the board's async void handlers comes back to the test.)
        /// </summary>
        [Fact]
        public void Another_player_winning_while_the_board_reveals_the_rounds_winners_leaves_the_board_running()
            => Nito.AsyncEx.AsyncContext.Run(AnotherPlayerWinsWhileTheBoardRevealsAsync);

        private static async Task AnotherPlayerWinsWhileTheBoardRevealsAsync()
        {
            // The signed-in player 7 and the room's session.
            var game = new GameSession { UserProfile = new BB.Features.User.Models.UserProfileModel { UserId = "7" },
                UserInventory = new BB.Features.User.Models.UserInventoryModel(), GameInfo = new BB.Features.Models.GameInfoModel() };
            var session = new BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), game);
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new YouCanWinModule().Load(b);
                // The game's services kept outside the room: the player's session, the device (a tablet, whose room has the
                // board on its right screen), the bff module, the popups, the bingo 90 flows, the achievement badges (no
                // player has one) and the room's session.
                b.RegisterInstance(game);
                b.RegisterInstance<IBingoSession>(session);
                b.RegisterInstance(Defaults<BB.Device.IDeviceInfo>.With(("ScreenLayoutType", BB.Device.ScreenLayoutType.Tablet)));
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<IShowPopupCommand>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder.IBingo90FlowBuilder>.Create());
                b.RegisterInstance(Defaults<BB.Features.AchievementBadges.IAchievementBadgeProvider>.With(("GetBadge", BB.Features.AchievementBadges.Badges.EmptyAchievementBadge.Default)));
                b.RegisterInstance(Defaults<BB.Features.AchievementBadges.IAchievementBadgePathResolver>.Create());
            }))
            {
                // The board's config (as its file has it), views and sounds (their scenes are not part of the game's code):
                // three places, 100 ms between two reveals.
                var info = room.Scope.Resolve<IYouCanWinInfoProvider>();
                info.Config = new YouCanWinConfig { BoardItemCapacity = 3, WinnerAnimationDelayMs = 100, ShowWinnersInRound = true };
                var board = new Board(room.Game, room.Pulse);
                room.Bootstrap(info.Id, b =>
                {
                    b.RegisterInstance<IYouCanWinViewsFactory>(new Views(board));
                    b.RegisterInstance(Defaults<IYouCanWinSoundPlayer>.Create());
                });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<YouCanWinBoardController>(root);

                // The round plays, and players 11 and 12 have won the first two places.
                session.Round.UserState = BingoUserState.Play;
                var service = room.Scope.Resolve<BingoEventAggregator>().Service;
                service.UserWon.Raise(new BingoUserDataModel { user_data_id = 11, current_rank = 1 });
                service.UserWon.Raise(new BingoUserDataModel { user_data_id = 12, current_rank = 2 });

                // Player 7 joins the round: the board reveals the first place; player 13 wins the third place before the
                // second is revealed.
                service.UserJoinedRound.Raise(new BingoQueuedUserDataModel { user_data_id = 7 });
                Assert.Equal(1, board.Revealed);
                service.UserWon.Raise(new BingoUserDataModel { user_data_id = 13, current_rank = 3 });

                await BingoScope.Until(() => board.Revealed == 2, () => room.Pulse.Pulsate(50f));
            }
        }

        /// <summary>The board's views as its factory makes them.</summary>
        private sealed class Views : IYouCanWinViewsFactory
        {
            private readonly Board _board;
            public Views(Board board) => _board = board;
            public Task<OperationResult<IYouCanWinBoardView>> CreateYouCanWinBoardViewAsync(CancellationToken token) => Task.FromResult(new OperationResult<IYouCanWinBoardView>(_board));
            public Task<OperationResult<IBingoCelebrationView>> CreateBingoCelebrationViewAsync(YouCanWinPlayerModel playerModel, int bingoLines, CancellationToken token)
                => Task.FromResult(new OperationResult<IBingoCelebrationView>());
            public IUserAvatarView CreateAvatarView(YouCanWinPlayerModel youCanWinPlayer, Size size) => Defaults<IUserAvatarView>.Create();
        }

        /// <summary>The board with its three places; it counts the winners it has revealed.</summary>
        private sealed class Board : ContentView, IYouCanWinBoardView
        {
            public Board(Game game, IFramePulse pulse) : base(new ContainerNode(game), null)
            {
                FramePulse = pulse;
                Items = new IBoardItemComponent[] { new Item(this), new Item(this), new Item(this) };
            }

            public int Revealed;
            public IBoardItemComponent[] Items { get; }
            public IFramePulse FramePulse { get; }
            public void ClearWinners() { }
            public T AddOwnership<T>(T obj) where T : IDisposable => obj;
            public T RemoveOwnership<T>(T obj) where T : IDisposable => obj;
        }

        private sealed class Item : IBoardItemComponent
        {
            private readonly Board _board;
            public Item(Board board) => _board = board;
            public Size AvatarSize => default;
            public void SetupWinner(IUserAvatarView avatar, string name, string badge, int place, int mode) { }
            public Task ShowWinnerAsync(CancellationToken token) => Task.CompletedTask;
            public void ShowWinner() => _board.Revealed++;
            public void ClearWinner() { }
            public void SetReward(int? amount, bool animated) { }
            public void SetMaxMode(int mode) { }
            public void SetBadgeView(IBadgeView badgeView) { }
        }
    }
}
