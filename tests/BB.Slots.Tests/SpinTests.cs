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
using BB.Features.Communication.Common.RequestConveyors;
using BB.Slots.Common.Networking.Dto.SpinResult;
using Ioc;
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

        private static SlotScope OpenMachine(long coins)
        {
            var server = new SlotServer { SlotDataJson = SlotData, SpinJson = SpinAnswer };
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
    }
}
