using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Models.Mods.DaubOMeter;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomModules.DaubOMeter;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using Ioc;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class DaubOMeterTests
    {
        [Fact]
        public async Task The_meter_keeps_the_rounds_start_data_and_takes_the_servers_tier_and_progress_when_the_round_ends()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new DaubOMeterModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's reward views, city events and the rank panel, kept outside the meter.
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.CityEvents.ICityEventsEventsProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardDescriptionTextCreator>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout.ITopRankAddingItemStrategy>.Create());
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                // The city modules turn the meter on with its skin.
                var meter = room.Scope.Resolve<IDaubOMeterInfoProvider>();
                Assert.True(((IModuleCollector)meter).Collect(new CityModuleDto { personal_progressive = new DaubOMeterDto { gfx = "meters/classic.png" } }).Collected);

                // The room's module lifecycle bootstraps the meter's module by its id and starts its bar.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(meter.Id, meter.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The room service starts the meter's round: tier 1, 4 of its 10 daubs.
                server.Deliver(MessagesConstants.DaubOMeterData, new DaubOMeterDataModel
                {
                    tier = 1, progress = 4, multiplier = 1, superMultiplier = 3,
                    currentTier = new DaubOMeterTierModel { totalDaubsToComplete = 10 }, nextTier = new DaubOMeterTierModel { totalDaubsToComplete = 20 }
                });

                Assert.Equal((1, 4), (meter.StartData.tier, meter.StartData.progress));
                Assert.NotSame(meter.StartData, meter.RoundData);
                Assert.False(meter.ProgressUpdated);

                // The round's result: the server counted the round's daubs into tier 2.
                events.Room.RewardReceived.Raise(new BBRewardSummaryDataModel { CityModules = new CityModuleDto { personal_progressive = new DaubOMeterDto { tier = 2, progress = 1 } } });
                root.RemoveController(module);

                Assert.Equal((2, 1), (meter.RoundData.tier, meter.RoundData.progress));
                Assert.True(meter.ProgressUpdated);
                // The round's start stays as the summary shows it before animating to the result.
                Assert.Equal((1, 4), (meter.StartData.tier, meter.StartData.progress));
            }
        }

        /// <summary>
        /// The meter's rewards table switches its rewards every few seconds; given new rewards after a switch (as the
        /// bar's next tier and the round summary give it), it shows their first and then switches to the next of them.
        /// </summary>
        [Fact]
        public void The_rewards_table_given_new_rewards_after_a_switch_switches_through_the_new_ones_in_order()
        {
            var game = new TestGame();
            game.Initialize();
            var canvas = new ContainerNode(game);
            game.AddComponent(canvas);
            var table = new BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views.DaubOMeterRewardsTableView(game);
            canvas.AddChild(table.Content);
            void WaitOneSwitch()
            {
                for (var ms = 0; ms <= BB.Bingo.RoomModules.DaubOMeter.Common.DaubOMeterConstants.ChangeRewardsTimeoutMs + 100; ms += 50)
                    game.Tick(System.TimeSpan.FromMilliseconds(50));
            }

            table.SetItemsViews(new[] { new TableItem(game), new TableItem(game), new TableItem(game) });
            table.StartSwitchRewardsAnimation();
            WaitOneSwitch();

            // The next tier's two rewards: the first shows at once, the second at the next switch.
            var first = new TableItem(game);
            var second = new TableItem(game);
            table.SetItemsViews(new[] { first, second });
            WaitOneSwitch();

            Assert.Equal(1, second.Shown);
            Assert.Equal(0, first.Shown);
            table.Dispose();
        }

        /// <summary>A reward item of the table (its scene is not part of the game's code): it counts its animated shows.</summary>
        private sealed class TableItem : BB.Assets.ContentView, BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views.IDaubOMeterRewardsTableItemView
        {
            public int Shown;
            public TableItem(Monosyne.Game game) : base(new ContainerNode(game), null) { }
            public void Show() { }
            public void Hide() { }
            public void ShowStatic() { }
            public void ShowEmpty() { }
            public Task ShowAsync() { Shown++; return Task.CompletedTask; }
            public Task HideAsync() => Task.CompletedTask;
        }
    }
}
