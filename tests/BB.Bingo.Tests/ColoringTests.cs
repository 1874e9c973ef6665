/*
 * Checks that the coloring module, once it has collected its city data and been started through
 * the room's module lifecycle, hands the round summary a ColoringState. That state groups the
 * round's coloring rewards by kind, sums their points and carries the bar's progress and item
 * balance. A real RewardsRepository holds the rewards, so the test can also see which reward
 * events are left afterward. The state's parameters are private and are read through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Coloring;
using BB.Bingo.RoomModules.Coloring.Common;
using BB.Bingo.RoomModules.Coloring.RoundSummary;
using BB.Commands;
using BB.Controllers;
using BB.Features.Coloring.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class ColoringTests
    {
        [Fact]
        public async Task The_started_module_gives_the_round_summary_the_rounds_coloring_items_by_kind_with_their_points_and_the_bars_progress()
        {
            // A working repository, so the rewards added after loading can be read back by event
            // at the end.
            var rewards = new RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            var balance = Defaults<BB.Features.Coloring.Common.IColoringDataUpdater>.Create();
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new ColoringModule().Load(b);
                b.RegisterInstance<IRewardsRepository>(rewards);
                b.RegisterInstance(balance);
                // The game's static data, downloads, config files, the room's bundle modes, the
                // pre-round widget's wrapper and the summary views, kept outside the module.
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.IPreGameRackEventWidgetWrapPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Mods.Factories.IModsSummaryViewFactory>.Create());
            }))
            {
                // The city modules turn the event on; the round took the bar from 40 to 70 and won 6 items.
                var coloring = room.Scope.Resolve<IColoringInfoProvider>();
                // widgetData gives coloring 4, theme 2 and a balance of 16. roundResult moves the
                // bar from 40 to 70. The Item helper uses the same ids 4 and 2.
                Assert.True(((IModuleCollector)coloring).Collect(new CityModuleDto { coloring = new ColoringDto
                {
                    widgetData = new ColoringWidgetDataDto { coloringId = 4, themeId = 2, coloringItemBalance = 16 },
                    roundResult = new ColoringRoundDto { previousBarProgress = 40, currentBarProgress = 70, totalWonColoringItems = 6 },
                    itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>()
                } }).Collected);

                // The room's module lifecycle bootstraps the module by its id and starts it.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(coloring.Id, coloring.Type)), null, null, room.Canvas);
                // The module must be loaded before the rewards are added and before the summary
                // states are created.
                await module.LoadAsync(CancellationToken.None);

                // The round's rewards: two coloring items of two kinds (points 15 + 25) and the round's coins.
                rewards.Add(Item(ColoringItemType.Super, 1, 25));
                rewards.Add(Item(ColoringItemType.Normal, 5, 15));
                rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.Coins, Amount = 500 });

                // Every registered summary-state factory is asked for its states, and exactly one
                // ColoringState must appear across all of them.
                var state = Assert.Single(room.Scope.Resolve<IRoundSummaryStatesSetFactory[]>()
                    .SelectMany(f => f.Create(null)).OfType<ColoringState>());
                // Reads the private field named "_parameters", so renaming that field breaks this
                // test.
                var parameters = (ColoringStateParameters)typeof(ColoringState)
                    .GetField("_parameters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(state);
                // Amounts are compared as long values: Normal 5, Super 1.
                Assert.Equal(new[] { (ColoringItemType.Normal, 5L), (ColoringItemType.Super, 1L) }, parameters.ItemModels.Select(i => (i.Type, i.Amount)));
                // 40 is the sum of the per-reward points, 15 + 25, and not amounts times points
                // (5×15 + 1×25 = 100).
                Assert.Equal(40, parameters.TotalWonPoints);
                // Previous and current progress come from roundResult, while the balance of 16
                // comes from widgetData.
                Assert.Equal((40, 70, 16), (parameters.RoundModel.PreviousProgressValue, parameters.RoundModel.CurrentProgressValue, parameters.RoundModel.ColoringItemBalance));
                // Creating the state has taken the coloring rewards out of the repository, and the
                // round's coins reward is left.
                Assert.Empty(rewards.Get(RewardEvent.ColoringNormal));
                Assert.Single(rewards.Get(RewardEvent.Round));
                root.RemoveController(module);
            }
        }

        /// <summary>
        /// Both kinds are filed under RewardEvent.ColoringNormal, and only the options' kind tells
        /// Normal from Super.
        /// </summary>
        private static RewardModel Item(ColoringItemType kind, int amount, int points) => new RewardModel
        {
            Event = RewardEvent.ColoringNormal, Type = RewardType.ColoringItem, Amount = amount,
            Options = new RewardOptionsModel { Coloring = new ColoringOptionsModel(4, 2, kind, points, "pack", "Pack") }
        };
    }
}
