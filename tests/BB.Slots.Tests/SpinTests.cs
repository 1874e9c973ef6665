using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Components.Framework;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Components;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Networking.Converters.Machine;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Services;
using Ioc;
using Newtonsoft.Json;
using Xunit;

namespace BB.Slots.Tests
{
    public class SpinTests
    {
        private const int CityId = 101;

        /// <summary>A machine of 20 lines with two bet tiers, 10 and 50 a line, both open at city level 1.</summary>
        private const string SlotData = @"{
            ""machine"": {
                ""info"": { ""name"": ""test machine"", ""paylineCount"": 20, ""version"": ""1"" },
                ""betStructures"": [ { ""betTiers"": [
                    { ""tier"": 1, ""bet"": 10, ""levelScalar"": 0, ""levelUnlock"": 1 },
                    { ""tier"": 2, ""bet"": 50, ""levelScalar"": 0, ""levelUnlock"": 1 } ] } ]
            },
            ""player"": { ""defaultTier"": 1 }
        }";

        /// <summary>A spin answer: the reels stop at 3, 7, 1, 0, 12 on apparatus 0 and 60 coins are won.</summary>
        private const string SpinAnswer = @"{
            ""frames"": [ { ""id"": 1, ""name"": ""spin"", ""apparatus"": 0,
                           ""data"": { ""cellGroupStops"": [ 3, 7, 1, 0, 12 ],
                                      ""rewards"": [ { ""amount"": 60 } ] } } ]
        }";

        /// <summary>
        /// A spin answer whose action names a pending bonus wheel event (module 35); the event's
        /// answer holds the bonus wheel's frame, which wins 200 coins.
        /// </summary>
        private const string SpinWithPendingEvent = @"{
            ""frames"": [ { ""id"": 1, ""name"": ""spin"", ""apparatus"": 0, ""data"": { ""cellGroupStops"": [ 3, 7, 1, 0, 12 ] } } ],
            ""actions"": [ { ""pendingEvent"": 35 } ]
        }";

        private const string BonusWheelAnswer = @"{
            ""frames"": [ { ""id"": 35, ""name"": ""bonusWheel"", ""apparatus"": 0, ""data"": { ""rewards"": [ { ""amount"": 200 } ] } } ]
        }";

        private static SlotScope OpenMachine(long coins, string spinAnswer = SpinAnswer, string eventAnswer = null, string slotData = SlotData)
        {
            var server = new SlotServer { SlotDataJson = slotData, SpinJson = spinAnswer, EventJson = eventAnswer };
            var slot = new SlotScope(CityId, coins, server);
            slot.Scope.Resolve<ISlotUserSession>().CityId = CityId;
            var holder = slot.Scope.Resolve<ISlotDataModelsHolder>();
            holder.SetNewSlotData(server.GetSlotDataAsync(default, default).Result.Result.ToModel());
            var betting = slot.Scope.Resolve<IBettingManager>();
            betting.UpdateBets();
            // The spin module is built and initialized as the slot preloader builds the machine's
            // framework components; it adds the spin's processor to the machine's flow.
            slot.Scope.Resolve<SpinModuleComponent>().Initialize();
            return slot;
        }

        [Fact]
        public async Task A_spin_with_a_bet_sends_the_spin_request_and_the_servers_answer_gives_the_reels_stops()
        {
            using (var slot = OpenMachine(coins: 10_000))
            {
                var betting = slot.Scope.Resolve<IBettingManager>();
                betting.SetActiveBet(2);

                var requestor = slot.Scope.Resolve<SlotRequestorComponent>();
                var result = await requestor.RequestSpinAsync(CancellationToken.None);

                var request = Assert.Single(slot.Server.Spins);
                Assert.Equal(CityId, request.CityId);
                Assert.Equal(2, request.Tier);
                Assert.Equal(50, request.Bet);
                Assert.Equal(20, request.Lines);
                Assert.True(result.IsCompleted);
                var spin = result.Result.OfType<SpinResultData>().Single();
                Assert.Equal(new[] { 3, 7, 1, 0, 12 }, spin.ReelStopIndexes);
                // The answer's frames go to the game's collector for their rewards (the 60 coins
                // won) and features, which the balance takes them from.
                var frame = Assert.Single(slot.Collected.Items);
                Assert.Equal(ResponseDataCollectorSettings.CollectRewards | ResponseDataCollectorSettings.CollectFeatures, frame.Settings);
                Assert.Equal(60, ((SpinFrameDto) frame.Response).rewards.Single().amount);
            }
        }

        [Fact]
        public async Task A_spin_with_a_bet_above_the_balance_is_refused()
        {
            using (var slot = OpenMachine(coins: 500))
            {
                var betting = slot.Scope.Resolve<IBettingManager>();
                // 50 a line on 20 lines is 1,000, more than the 500 coins: the bet is not taken.
                betting.SetActiveBet(2);
                Assert.Equal(1, betting.ActiveBet.Index);
                // Taken without the check, the idle node lets no spin start.
                betting.SetActiveBet(2, checkBalance: false);
                slot.Scope.Resolve<Common.Flow.ISlotStateProvider>().TrySetSpinStartSource(SpinStartSource.OneTime);

                var idle = slot.Scope.Resolve<IdleNode>();
                var result = await IdleNode.TaskSource.GetTaskAsync(idle, null, new Common.Flow.Graph.IFlowNodeResult[0], CancellationToken.None);

                Assert.False(((IdleResult) result.Result).StartSpin);
                Assert.Empty(slot.Server.Spins);
            }
        }

        [Fact]
        public async Task A_spins_pending_event_adds_the_events_frame_to_the_answer_and_its_rewards_are_collected_once()
        {
            using (var slot = OpenMachine(coins: 10_000, SpinWithPendingEvent, BonusWheelAnswer))
            {
                var response = await slot.Scope.Resolve<ISlotServiceApi>().SpinAsync(new SpinRequest { CityId = CityId }, CancellationToken.None);

                Assert.Equal(new[] { 1, 35 }, response.Result.frames.Select(f => f.id));
                // The bonus wheel's 200 coins go to the game's collector once.
                var wheel = Assert.Single(slot.Collected.Items, i => i.Response is BonusWheelFrameDto);
                Assert.Equal(200, ((BonusWheelFrameDto) wheel.Response).rewards.Single().amount);
            }
        }

        /// <summary>
        /// Gifted spins left from the last session come with the machine's data; each later update
        /// of the data (the server's long poll) carries the same remaining count.
        /// </summary>
        [Fact]
        public void Gifted_spins_left_from_the_last_session_are_counted_once_however_often_the_machines_data_comes()
        {
            var slotData = SlotData.Replace(@"""defaultTier"": 1", @"""defaultTier"": 1, ""giftedSpins"": 3, ""giftedSpinBet"": 10");
            using (var slot = OpenMachine(coins: 10_000, slotData: slotData))
            {
                slot.Scope.Resolve<SlotBettingComponent>().Initialize();
                var holder = slot.Scope.Resolve<ISlotDataModelsHolder>();
                holder.SetNewSlotData(JsonConvert.DeserializeObject<SlotDataModel>(slotData).ToModel());
                holder.SetNewSlotData(JsonConvert.DeserializeObject<SlotDataModel>(slotData).ToModel());

                Assert.Equal(3, slot.Scope.Resolve<Common.Flow.ISlotStateProvider>().GiftedSpins.SpinsCount);
            }
        }

        /// <summary>
        /// A spin that starts bonus spins shows no chest (the chest's nodes skip it), so its win
        /// goes to the win meter even when the answer carries chest data.
        /// </summary>
        [Fact]
        public async Task A_spins_win_goes_to_the_win_meter_when_the_spin_starts_bonus_spins_and_carries_chest_data()
        {
            using (var slot = OpenMachine(coins: 10_000))
            {
                var holder = slot.Scope.Resolve<ISlotDataModelsHolder>();
                var events = slot.Scope.Resolve<Common.Flow.MachineEventsAggregator>();
                holder.SetNewFlowData(new Common.Flow.Modules.Common.Processors.IFlowProcessorData[]
                {
                    new Common.Flow.Modules.BlitzyTreasure.Data.BlitzyTreasureData(true, new BB.Features.Models.Rewards.RewardModel[0], null),
                    new Common.Flow.Modules.BonusSpin.Data.BonusSpinResultData(0, new[] { 3, 7, 1, 0, 12 }, 5, 0, 0, 1, new int[0])
                });
                Common.Flow.Modules.Common.Data.WinIndicatorData shown = null;
                events.UpdateWinIndicator.Subscribe(w => shown = w.Item1);
                var chest = new Chest();
                var meter = new Common.Flow.Modules.BlitzyTreasure.Data.BlitzyTreasureWinMeterAggregatorWrapper(
                    slot.Scope.Resolve<IBettingManager>(), holder, new ApparatusOn(), chest, events);

                var win = meter.AddWinAsync(new Common.Flow.Modules.Common.Data.WinIndicatorData(0, 60, 60), CancellationToken.None);
                events.WinIndicatorUpdated.Raise();
                await win;

                Assert.Equal(60, shown?.AnimateTo);
                Assert.Null(chest.Amount);
            }
        }

        private sealed class ApparatusOn : Common.Reels.IApparatusManager
        {
            public int PreviousApparatusId => -1;
            public bool IsApparatusActive => true;
            public Common.Reels.IApparatus ActiveApparatus => null;
            public Common.Reels.IApparatus ActivateApparatus(int id, bool disposePrevious) => null;
            public void DeactivateCurrentApparatus(bool dispose) { }
            public void RunActiveApparatus() { }
        }

        /// <summary>Keeps the amount the chest's roll-up was asked to show.</summary>
        private sealed class Chest : Common.Flow.Modules.BlitzyTreasure.Services.IBlitzyTreasureChestAnimationService
        {
            public long? Amount;
            public Task ShowChestAppearAnimationAsync(Monosyne.Scene.V3.ContainerNode container) => Task.CompletedTask;
            public Task ShowInitialWinAmountAnimationAsync(long amount) { Amount = amount; return Task.CompletedTask; }
            public Task ShowChestOpenAnimationAsync(System.Collections.Generic.IReadOnlyList<BB.Features.Models.Rewards.RewardModel> rewards) => Task.CompletedTask;
            public void SetResultingWinAmount(System.Collections.Generic.IReadOnlyList<BB.Features.Models.Rewards.RewardModel> rewards) { }
            public void Reset() { }
        }

        /// <summary>
        /// The reels flow: a node that takes another node's result and also waits for a node that
        /// skipped its work in the round (listed before the result's node) still runs.
        /// </summary>
        [Fact]
        public async Task A_flow_node_runs_with_its_input_when_a_node_it_waits_for_was_skipped()
        {
            var builder = new ReelsFlowGraphBuilder();
            builder.AddNode(SkippingNode.TaskSource);
            builder.AddNode(DataNode.TaskSource);
            builder.AddFinalNode(TakingNode.TaskSource).ExecuteAfter<SkippingNode>();
            var taking = new TakingNode();
            var data = new DataNode();

            await builder.Build(new IFlowNode[] { new SkippingNode(), data, taking }).StartAsync(null, taking.Stop.Token);

            Assert.Same(data.Result, taking.Taken);
        }

        private sealed class Data : IFlowNodeResult
        {
            public bool IsCanceled => false;
            public bool IsSkipped => false;
        }

        private sealed class SkippingNode : IFlowNode<EmptyNodeResult>
        {
            public static readonly FlowTaskSource<SkippingNode, EmptyNodeResult> TaskSource =
                FlowTaskSource<SkippingNode, EmptyNodeResult>.WithTask((n, a, t) => Task.FromResult(EmptyNodeResult.Skipped));
        }

        private sealed class DataNode : IFlowNode<Data>
        {
            public readonly Data Result = new Data();

            public static readonly FlowTaskSource<DataNode, Data> TaskSource =
                FlowTaskSource<DataNode, Data>.WithTask((n, a, t) => Task.FromResult(n.Result));
        }

        /// <summary>Takes the data node's result and stops the flow.</summary>
        private sealed class TakingNode : IFlowNode<EmptyNodeResult>
        {
            public readonly CancellationTokenSource Stop = new CancellationTokenSource();
            public Data Taken;

            public static readonly FlowTaskSource<TakingNode, EmptyNodeResult> TaskSource =
                FlowTaskSource<TakingNode, EmptyNodeResult>.WithTask<DataNode, Data>((n, a, d, t) =>
                {
                    n.Taken = d;
                    n.Stop.Cancel();
                    return Task.FromResult(EmptyNodeResult.Success);
                });
        }
    }
}
