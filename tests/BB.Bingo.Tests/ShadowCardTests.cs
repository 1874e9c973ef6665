using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.ShadowCard;
using BB.Bingo.RoomModules.ShadowCard.Common;
using BB.Bingo.RoomModules.ShadowCard.RoundSummary;
using BB.Features.City.Models;
using BB.Features.Composition.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class ShadowCardTests
    {
        /// <summary>
        /// The collection items a round won: once the shadow card module has bootstrapped, the round summary's states
        /// take the collection rewards the round left in the game's rewards and show them in the collection's state.
        /// </summary>
        [Fact]
        public void The_collection_items_a_round_won_get_their_state_in_the_round_summary()
        {
            var rewards = new RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.CollectionCardItem, ItemId = 3, Amount = 1 });
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new ShadowCardModule().Load(b);
                // The game's rewards and static data (the summary's rewards facade), kept outside the room; the room's
                // session as its city controller registers it.
                b.RegisterInstance<IRewardsRepository>(rewards);
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions.IRoundSummaryRewardsAnimationsFactory>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.Create());
                // The game's reward views, and the chef room module's ingredient views the summary's reward items take.
                b.RegisterInstance(Defaults<IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<ICollectionItemViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Chef.External.RoomModule.RoundSummary.IRoundSummaryChefIngredientRewardsFactory>.Create());
            }))
            {
                var info = room.Scope.Resolve<IShadowCardInfoProvider>();
                room.Bootstrap(info.Id);
                var context = new RoundSummaryContext(new CityInfo(1, "Test City", false, null, null, CollectionType.Card), null, null, null, null, null);

                var states = room.Scope.Resolve<IEnumerable<IRoundSummaryStatesSetFactory>>().SelectMany(f => f.Create(context)).ToList();

                Assert.IsType<CollectionRewardState>(Assert.Single(states));
                Assert.Empty(rewards.List());
            }
        }
    }
}
