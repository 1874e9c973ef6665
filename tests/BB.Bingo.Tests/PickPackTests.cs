/*
 * Checks that the pick pack round summary state receives the round's pick pack rewards, merged by
 * kind, with the points the round brought. It also checks that those rewards are taken out of the
 * repository while other rewards stay. A real RewardsRepository is shared with the module, the
 * city data is collected and the module is bootstrapped by id. The rewards are added before the
 * summary state sets are created. The state's parameters are private, so the test reads its
 * _parameters field by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PickPack;
using BB.Bingo.RoomModules.PickPack.Common;
using BB.Bingo.RoomModules.PickPack.RoundSummary;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.PickPack;
using BB.Features.Rewards;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class PickPackTests
    {
        [Fact]
        public async Task The_round_summary_claims_the_rounds_packs_merged_by_kind_with_the_points_the_round_brought()
        {
            // A real repository, registered as the module's IRewardsRepository, so the rewards the
            // test adds and the module removes are the same entries.
            var rewards = new RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new PickPackModule().Load(b);
                b.RegisterInstance<IRewardsRepository>(rewards);
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
                // The pre-round widget's wrapper, the game's downloads and summary views, kept outside the module.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.IPreGameRackEventWidgetWrapPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Mods.Factories.IModsSummaryViewFactory>.Create());
            }))
            {
                // The city modules turn the event on: 100 points before the round, 160 after it, pack 3 reached.
                var pickPack = room.Scope.Resolve<IPickPackInfoProvider>();
                // endDate is one day ahead of the current time in Unix seconds, and itemsOnCards
                // is empty.
                Assert.True(((IModuleCollector)pickPack).Collect(new CityModuleDto { pick_pack = new PickPackDto
                {
                    id = 7, themeName = "summer", points = 160, pointsBeforeRound = 100, maxAvailablePackId = 3,
                    endDate = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds(),
                    itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>()
                } }).Collected);

                // The room's module lifecycle bootstraps the module by its id.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(pickPack.Id, pickPack.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The round's rewards: three packs of two kinds (their points 10 + 20 + 30) and the round's coins.
                rewards.Add(Pack(PickPackItemType.Big, 2, 10));
                rewards.Add(Pack(PickPackItemType.Normal, 1, 20));
                rewards.Add(Pack(PickPackItemType.Big, 3, 30));
                rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.Coins, Amount = 500 });

                // Every round summary state set factory is asked for its states with null, and
                // only PickPackState entries are kept.
                var states = room.Scope.Resolve<IRoundSummaryStatesSetFactory[]>()
                    .SelectMany(f => f.Create(null)).OfType<PickPackState>().ToArray();

                // Single also fails if no pick pack state was produced, or more than one.
                var state = Assert.Single(states);
                var parameters = (PickPackStateParameters)typeof(PickPackState)
                    .GetField("_parameters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(state);
                // Merged by kind: Big 2 + Big 3 gives Big 5 and Normal stays at 1, with Normal
                // expected first.
                Assert.Equal(new[] { (PickPackItemType.Normal, 1), (PickPackItemType.Big, 5) }, parameters.ItemsModels.Select(i => (i.Type, i.Amount)));
                // CollectedPoints is 60, which is both the packs' 10 + 20 + 30 and 160 - 100 from
                // the DTO; the other three match the collected DTO.
                Assert.Equal((60, 160, 100, 3), (parameters.CollectedPoints, parameters.TotalPoints, parameters.OldPoints, parameters.MaxAvailablePackId));
                // The packs are taken from the round's rewards; the coins stay for the round's own summary.
                Assert.Empty(rewards.Get(RewardEvent.PickPack));
                Assert.Single(rewards.Get(RewardEvent.Round));
                root.RemoveController(module);
            }
        }

        /// <summary>
        /// The options carry event id 7 and theme summer, the same as the collected PickPackDto.
        /// </summary>
        private static RewardModel Pack(PickPackItemType kind, int amount, int points) => new RewardModel
        {
            Event = RewardEvent.PickPack, Type = RewardType.PickPackItem, Amount = amount,
            Options = new RewardOptionsModel { PickPack = new PickPackOptionsModel(7, "summer", kind, points) }
        };
    }
}
