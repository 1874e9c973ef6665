using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Minigame.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Communication.Authentication.Dto;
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

        /// <summary>
        /// A one-pick game played again after a reset (hearts or spades, a level's next card): a card the player taps while
        /// the last pick is handled is no pick of the next round, which waits for a new tap.
        /// </summary>
        [Fact]
        public async Task A_tap_while_the_last_pick_is_handled_is_no_pick_after_the_reset()
        {
            var game = new TestGame();
            var buttons = new[] { new Monosyne.Scene.V3.Widgets.ButtonNode(game), new Monosyne.Scene.V3.Widgets.ButtonNode(game) };
            var manager = new BB.Bingo.Common.Managers.Picks.MultiPick.MultiItemsPickManager(1, buttons.Select((b, i) => new BB.Bingo.Common.Managers.Picks.ItemSelection(i, b)).ToList());
            manager.PickedAsync.Fired += item =>
            {
                buttons[1].DoClick();
                return Task.CompletedTask;
            };

            var round = manager.WaitPicksAsync(CancellationToken.None);
            buttons[0].DoClick();
            await round;
            manager.Reset();
            var next = manager.WaitPicksAsync(CancellationToken.None);

            Assert.False(next.IsCompleted);
        }

        /// <summary>
        /// The city's modules name a slots mini game whose machine layout has only the large view (no phone view): the
        /// room still collects the mini games module and hands the game out.
        /// </summary>
        [Fact]
        public void A_slots_mini_game_with_only_the_large_view_is_collected_for_the_room()
        {
            using (var room = new BingoScope(new RoomServer(), b => new BB.Bingo.RoomModules.MiniGames.MiniGamesModule().Load(b)))
            {
                var largeView = new MiniGameViewDto { name = "largeview", settings = new MiniGameViewSettingsDto { spinDuration = 2000, numReels = 3, reelStrip = "1,2,3" } };
                var slots = new AvailableMinigameDto
                {
                    minigame = MiniGameType.Slots,
                    game_settings = new MiniGameSettingsDto
                    {
                        skin = "Fruits",
                        machine_layout = new MiniGameMachineLayoutDto { machine = new MiniGameMachineDto { assets = new MiniGameAssetsDto { views = new[] { largeView } } } }
                    },
                    game_data = new MiniGameDataDto { bets = new MiniGameBetDto[0] }
                };
                var miniGames = room.Scope.Resolve<BB.Bingo.RoomModules.MiniGames.Common.IMiniGameModuleInfoProvider>();

                var collected = ((IModuleCollector)miniGames).Collect(new CityModuleDto { minigames = new MiniGameDto { available_games = new[] { slots } } });

                Assert.True(collected.Collected);
                Assert.True(miniGames.TryGetMiniGame(out var game));
                Assert.Equal(2000, game.NonMobileBehaviour.SpinDuration);
            }
        }

        /// <summary>A hearts-or-spades round that starts with one life lights that life, and the wrong card that costs it switches it off.</summary>
        [Fact]
        public void A_hearts_or_spades_round_with_one_life_lights_it_and_switches_it_off()
        {
            var game = new TestGame();
            var root = new Monosyne.Scene.V3.ContainerNode(game);
            var life = new Monosyne.Scene.V3.ControlNode(game) { Id = "life_1" };
            life.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("on"));
            life.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("off"));
            root.AddChild(life);
            var lives = new BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views.LivesIndicators(root);

            lives.SwitchOnLives(1);
            Assert.True(life.StateMachine.FindStateById("on").IsActive);
            lives.SwitchOffOneLife();
            Assert.True(life.StateMachine.FindStateById("off").IsActive);
        }
    }
}
