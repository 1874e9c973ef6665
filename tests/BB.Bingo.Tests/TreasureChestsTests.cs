using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.TreasureChests.BrandedChest.Round;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class TreasureChestsTests
    {
        /// <summary>
        /// The treasure chests module decorates the room's cell mods' views, so a branded treasure mod on a card shows
        /// the chest of the bundle the player bought.
        /// </summary>
        [Fact]
        public void The_cell_mods_views_of_a_room_come_through_the_branded_chests_decoration()
        {
            // The room's infrastructure and the treasure chests module in BingoModules' order.
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Bingo.RoomModules.TreasureChests.TreasureChestsModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
            }))
            {
                Assert.IsType<BrandedCellModsViewFactory>(room.Scope.Resolve<ICellModsViewFactory>());
            }
        }

        /// <summary>
        /// The chests a round won: the round summary's states take the chest rewards the round left in the game's
        /// rewards and show them in the chests' state.
        /// </summary>
        [Fact]
        public void The_chests_a_round_won_get_their_state_in_the_round_summary()
        {
            var rewards = new RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            var chest = new RewardModel { Event = RewardEvent.Round, Type = RewardType.Chest, Amount = 1 };
            rewards.Add(chest);
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Bingo.RoomModules.TreasureChests.TreasureChestsModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                // The game's rewards and static data (the summary's rewards facade), kept outside the room.
                b.RegisterInstance<IRewardsRepository>(rewards);
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions.IRoundSummaryRewardsAnimationsFactory>.Create());
            }))
            {
                var context = new RoundSummaryContext(null, null, null, null, null, null) { Chests = new[] { new Room.Round.Common.Models.ChestModel(new[] { chest }) } };

                var states = room.Scope.Resolve<IEnumerable<IRoundSummaryStatesSetFactory>>().SelectMany(f => f.Create(context)).ToList();

                Assert.IsType<ChestsState>(Assert.Single(states));
                Assert.Empty(rewards.List());
            }
        }
    }
}
