using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Feed.Model;
using BB.Slots.Common.Components.Framework;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Components;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.PickGame.Components;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Networking.Converters.Machine;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.PickGames.Common.Controllers.Events;
using BB.Slots.Features.PickGames.ScatterGame.Common;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using Newtonsoft.Json;
using Xunit;

namespace BB.Slots.Tests
{
    public class BonusGamesTests
    {
        /// <summary>
        /// Used both as the session's city and as the key for the session's collections.
        /// </summary>
        private const int CityId = 101;

        /// <summary>
        /// One bet tier of 10 with 20 paylines, which matches the spin answer's scatter state: a
        /// bet of 10 times 20 lines gives a total bet of 200.
        /// </summary>
        private const string SlotData = @"{
            ""machine"": {
                ""info"": { ""name"": ""test machine"", ""paylineCount"": 20, ""version"": ""1"" },
                ""betStructures"": [ { ""betTiers"": [ { ""tier"": 1, ""bet"": 10, ""levelScalar"": 0, ""levelUnlock"": 1 } ] } ]
            },
            ""player"": { ""defaultTier"": 1 }
        }";

        /// <summary>
        /// A spin that starts both bonus games: a scatter pick game that is not played yet, and a
        /// mega big win of 9,000 coins that opens the big win wheels; the win meter goes to 1,500.
        /// </summary>
        private const string SpinAnswer = @"{
            ""frames"": [
                { ""id"": 1, ""name"": ""spin"", ""apparatus"": 0, ""data"": { ""cellGroupStops"": [ 1, 2, 3, 4, 5 ] } },
                { ""id"": 3, ""name"": ""scatter"", ""apparatus"": 0, ""data"": { ""scatterState"": { ""bet"": 10, ""lines"": 20, ""totalBet"": 200 } } } ],
            ""actions"": [ { ""popupBigWinWheel"": { ""type"": 2, ""coinsWon"": 9000 } } ],
            ""clientActions"": { ""updateCoinMeter"": [ { ""from"": 0, ""to"": 1500, ""goal"": 1500 } ] }
        }";

        /// <summary>
        /// Where the slot machine controller stands: it takes the bonus games the machine's
        /// modules start and, once a game is over, hands its result back down.
        /// </summary>
        internal class Machine : ControllerBase
        {
            /// <summary>
            /// Holds the last start event seen, and stays null until a module raises one.
            /// </summary>
            public PickGameStartEvent PickGameStarted;
            public BigWinWheelsStartEvent WheelsStarted;

            /// <summary>
            /// Hosted modules become child controllers, so the start events they raise reach
            /// HandleEvent here.
            /// </summary>
            public void Host(ControllerBase component) => AddController(component);

            /// <summary>
            /// The result event is sent down to the children, and the module whose launch is
            /// pending finishes its task from it.
            /// </summary>
            public void Finish(IEvent result) => DispatchDivingEvent(result);

            /// <summary>
            /// Start events are stored and answered with false. Every other event goes to the base
            /// handler.
            /// </summary>
            protected override bool HandleEvent(IEvent e)
            {
                switch (e)
                {
                    case PickGameStartEvent pick:
                        PickGameStarted = pick;
                        return false;
                    case BigWinWheelsStartEvent wheels:
                        WheelsStarted = wheels;
                        return false;
                }

                return base.HandleEvent(e);
            }

            /// <summary>
            /// The lifecycle hooks are empty because the controller has no view or resources of its
            /// own.
            /// </summary>
            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        [Fact]
        public async Task A_pick_game_and_the_big_win_wheels_started_by_the_servers_answer_run_to_their_result()
        {
            var server = new SlotServer { SlotDataJson = SlotData, SpinJson = SpinAnswer };
            using (var slot = new SlotScope(CityId, 10_000, server))
            {
                slot.Scope.Resolve<ISlotUserSession>().CityId = CityId;
                slot.Scope.Resolve<ISlotDataModelsHolder>().SetNewSlotData(server.GetSlotDataAsync(default, default).Result.Result.ToModel());
                slot.Scope.Resolve<IBettingManager>().UpdateBets();

                // The machine's bonus modules as the slot preloader builds and initializes them.
                var pickGames = slot.Scope.Resolve<PickGameModuleComponent>();
                var wheels = slot.Scope.Resolve<BigWinWheelsModuleComponent>();
                // Both modules are initialized before being hosted and before the machine starts.
                pickGames.Initialize();
                wheels.Initialize();
                var canvas = new ContainerNode(slot.Game);
                var factory = slot.Scope.Resolve<IControllerFactory>();
                var machine = factory.CreateEx<Machine>(slot.Scope).WithCanvas(canvas).Build();
                machine.Host(pickGames);
                machine.Host(wheels);
                // Started only after both modules are hosted, so their start events have a parent
                // to reach.
                machine.Start();

                var spin = await slot.Scope.Resolve<SlotRequestorComponent>().RequestSpinAsync(CancellationToken.None);
                Assert.True(spin.IsCompleted);

                // The pick game: the scatter frame starts it with the spin's win as its start amount.
                var scatter = spin.Result.OfType<ScatterGameStartData>().Single();
                Assert.Equal(1500, scatter.WinAmount);
                // The launch is not awaited, because its task stays pending until the machine
                // sends the completion event.
                var pickLaunch = pickGames.LaunchPickGameAsync(new ScatterPickGameStartData
                {
                    InitAmount = scatter.WinAmount, Frame = scatter.Frame, Type = scatter.ScatterType
                });
                // The frame reaches the start event as the same instance, not as a copy.
                Assert.Same(scatter.Frame, ((ScatterPickGameStartData) machine.PickGameStarted.Data).Frame);
                Assert.False(pickLaunch.IsCompleted);
                // The answer is deserialized anew, so Assert.Same can show that the launch's
                // result is this exact instance.
                var pickGameAnswer = JsonConvert.DeserializeObject<SpinResultDataModel>(SpinAnswer).ToModel();
                machine.Finish(new PickGameCompletedEvent(2500, pickGameAnswer));
                var pickResult = await pickLaunch;
                Assert.True(pickResult.IsCompleted);
                Assert.Same(pickGameAnswer, pickResult.Result.LastResponse);

                // The big win wheels: the mega win of the answer opens them.
                var wheelsStart = spin.Result.OfType<BigWinWheelsStartData>().Single();
                Assert.Equal(BigWinType.Mega, wheelsStart.BigWinType);
                Assert.Equal(9000, wheelsStart.CoinsWon);
                var wheelsLaunch = wheels.LaunchBigWheelsAsync(wheelsStart);
                Assert.Same(wheelsStart, machine.WheelsStarted.Data);
                Assert.False(wheelsLaunch.IsCompleted);
                // A separate instance again, so the identity check cannot pass because of the pick
                // game's answer.
                var wheelsAnswer = JsonConvert.DeserializeObject<SpinResultDataModel>(SpinAnswer).ToModel();
                machine.Finish(new BigWinWheelsCompletedEvent(wheelsAnswer));
                var wheelsResult = await wheelsLaunch;
                Assert.True(wheelsResult.IsCompleted);
                Assert.Same(wheelsAnswer, wheelsResult.Result);
            }
        }

        /// <summary>
        /// Stands in for the download of the wheels' scene (the engine stand-in has no content):
        /// the scene is reported as created, so the big win wheels go on to the server's connect;
        /// a round that ends there never shows it.
        /// </summary>
        internal class WheelsScene : BB.Features.Resources.ICreateResourceCommand
        {
            /// <summary>
            /// Always succeeds with default(T), which is null for a reference type, so no scene
            /// content is ever created.
            /// </summary>
            private static Task<OperationResult<T>> Scene<T>() => Task.FromResult(new OperationResult<T>(default(T)));
            public Task<OperationResult<T>> ExecuteAsync<T>(BB.Features.Resources.Remote.Models.DownloadSettings settings, CancellationToken token) where T : BB.Assets.IContentView => Scene<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(BB.Features.Resources.Remote.Models.DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : BB.Assets.IContentView => Scene<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, BB.Features.Resources.Remote.Models.DownloadSettings settings, CancellationToken token) where T : BB.Assets.IContentView => Scene<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, BB.Features.Resources.Remote.Models.DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : BB.Assets.IContentView => Scene<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, BB.Features.Resources.Remote.Models.DownloadSettings settings, CancellationToken token) where T : BB.Assets.IContentView => Scene<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, BB.Features.Resources.Remote.Models.DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : BB.Assets.IContentView => Scene<T>();
        }

        /// <summary>
        /// A round of the big win wheels that is not restored starts with the server's connect;
        /// when the connect comes back without a result (the slot server stand-in sends none), the
        /// wheels end with a failed result, which the slot city takes to leave the room.
        /// </summary>
        [Fact]
        public async Task The_big_win_wheels_end_with_a_failed_result_when_the_servers_first_connect_fails()
        {
            var server = new SlotServer { SlotDataJson = SlotData, SpinJson = SpinAnswer };
            // The extra registration replaces the resource command with WheelsScene for this test
            // only.
            using (var slot = new SlotScope(CityId, 10_000, server, outside => outside.RegisterInstance<BB.Features.Resources.ICreateResourceCommand>(new WheelsScene())))
            {
                slot.Scope.Resolve<ISlotUserSession>().CityId = CityId;
                // The session gets an empty collection for the city, and the wheels controller is
                // built without a preceding spin.
                slot.Session.Collections = new System.Collections.Generic.Dictionary<int, BB.Features.Models.Collections.Collection>
                {
                    { CityId, new BB.Features.Models.Collections.Collection(CityId, new BB.Features.Models.Collections.CollectionItem[0]) }
                };
                slot.Scope.Resolve<ISlotDataModelsHolder>().SetNewSlotData(server.GetSlotDataAsync(default, default).Result.Result.ToModel());

                var wheels = slot.Scope.Resolve<IControllerFactory>()
                    .CreateEx<BB.Slots.Features.BigWinWheels.Controllers.BigWinWheelsController, BB.Slots.Features.BigWinWheels.Controllers.Parameters.BigWinWheelsControllerParams>(
                        new BB.Slots.Features.BigWinWheels.Controllers.Parameters.BigWinWheelsControllerParams { TotalWin = 9000, WinType = BigWinType.Mega }, slot.Scope)
                    .WithCanvas(new ContainerNode(slot.Game))
                    .Build();
                wheels.Start();

                // Waits at most two seconds. If the result is not done by then, the next assert
                // fails instead of the test hanging.
                await Task.WhenAny(wheels.Result, Task.Delay(2000));
                Assert.True(wheels.Result.IsCompleted);
                Assert.IsType<BB.Slots.Features.BigWinWheels.BigWinWheelsFailedResult>(wheels.Result.Result);
            }
        }

        /// <summary>
        /// The scatter pick game's completion reward keeps its kind: the converter maps the
        /// reward's kind by its name, so each kind must print the name the pick game knows.
        /// </summary>
        [Fact]
        public void A_scatter_pick_games_completion_reward_is_converted_to_the_pick_games_kind_of_the_same_name()
        {
            // Each reward kind is paired with the pick game kind of the same name. The whole frame
            // is built afresh for each pair.
            foreach (var (type, expected) in new[]
                     {
                         (BB.Features.Models.Rewards.RewardType.Coins, BB.Slots.Features.PickGames.Common.Models.PickGameRewardType.Coins),
                         (BB.Features.Models.Rewards.RewardType.Credits, BB.Slots.Features.PickGames.Common.Models.PickGameRewardType.Credits),
                         (BB.Features.Models.Rewards.RewardType.Powerups, BB.Slots.Features.PickGames.Common.Models.PickGameRewardType.Powerups),
                         (BB.Features.Models.Rewards.RewardType.Collection, BB.Slots.Features.PickGames.Common.Models.PickGameRewardType.Collection)
                     })
            {
                // A minimal frame: one stage with one pick over a single field that carries no
                // rewards, and a completion reward of 500.
                var frame = new BB.Slots.Common.Networking.Models.SpinResult.ScatterGameFrameModel
                {
                    ScatterState = new BB.Slots.Common.Networking.Models.SpinResult.ScatterStateModel
                    {
                        TotalBet = 200,
                        UncoveredItems = new BB.Slots.Common.Networking.Models.SpinResult.ScatterFieldModel[0],
                        UnclaimedStages = new[] { new BB.Slots.Common.Networking.Models.SpinResult.ScatterStageModel
                            { OrderId = 1, PicksCount = 1, Fields = new[] { new[] { new BB.Slots.Common.Networking.Models.SpinResult.ScatterFieldModel
                            { FieldId = 1, Rewards = new BB.Features.Models.Rewards.RewardModel[0] } } } } },
                        CompletionReward = new BB.Features.Models.Rewards.RewardModel { Type = type, Amount = 500 }
                    }
                };

                var model = new BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters.ScatterToPickGameModelConverter().Convert(frame, false);

                Assert.Equal(expected, model.CompletionReward.Type);
                // The amount passes through unchanged: 500 in, 500 shown.
                Assert.Equal(500, model.CompletionReward.DisplayAmount);
            }
        }

        /// <summary>
        /// In the lucky lady mini game an All pick counts toward every tier: after a Gold pick and
        /// an All pick, a second All pick makes three of Gold and wins the round.
        /// </summary>
        [Fact]
        public void A_lucky_lady_round_is_won_by_an_all_pick_that_makes_three_of_a_tier_with_an_earlier_all_pick()
        {
            // Builds a one-field row whose Action is the pick action's integer value.
            BB.Slots.Common.Networking.Models.SpinResult.ScatterFieldModel[] Field(int id, BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.LuckyLadyPickAction action) =>
                new[] { new BB.Slots.Common.Networking.Models.SpinResult.ScatterFieldModel { FieldId = id, Action = (int) action, Rewards = new BB.Features.Models.Rewards.RewardModel[0] } };
            var frame = new BB.Slots.Common.Networking.Models.SpinResult.MiniGameFrameModel
            {
                ScatterState = new BB.Slots.Common.Networking.Models.SpinResult.MiniGameStateModel
                {
                    HybridState = new BB.Slots.Common.Networking.Models.SpinResult.HybridStateModel
                    {
                        TotalBet = 200,
                        UncoveredItems = new BB.Slots.Common.Networking.Models.SpinResult.ScatterFieldModel[0],
                        UnclaimedStages = new[] { new BB.Slots.Common.Networking.Models.SpinResult.ScatterStageModel
                        {
                            // Three picks over three rows. Counting Gold: after Gold it is 1,
                            // after the first All it is 2, and after the second All it is 3, which
                            // wins.
                            OrderId = 1, PicksCount = 3, Fields = new[]
                            {
                                Field(1, BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.LuckyLadyPickAction.Gold),
                                Field(2, BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.LuckyLadyPickAction.All),
                                Field(3, BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.LuckyLadyPickAction.All)
                            }
                        } }
                    }
                }
            };

            // Single also checks that the frame's one stage became exactly one round.
            var round = new BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.Converters.LuckyLadyModelConverter().Convert(frame, false).Rounds.Single();

            // Only the pick that brings a tier to three ends the round as a win. The two picks
            // before it continue the round.
            Assert.Equal(
                new[] { BB.Slots.Features.PickGames.Common.Models.RoundResult.Continue, BB.Slots.Features.PickGames.Common.Models.RoundResult.Continue, BB.Slots.Features.PickGames.Common.Models.RoundResult.Win },
                round.Picks.Select(p => p.AfterPickDelta.Result));
        }
    }
}
