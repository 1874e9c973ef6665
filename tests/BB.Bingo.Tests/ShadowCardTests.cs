using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.ShadowCard;
using BB.Bingo.RoomModules.ShadowCard.Cards.Views;
using BB.Bingo.RoomModules.ShadowCard.Common;
using BB.Bingo.RoomModules.ShadowCard.RoundSummary;
using BB.Features.City.Models;
using BB.Features.Composition.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using Ioc;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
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

        /// <summary>
        /// A puzzle city's round: the round's collection items fly from the shadow card's anim view onto the cards' puzzle
        /// widgets, and the item of a card out of sight onto its preview card; then each card's widget takes its item
        /// and each card's preview card plays the shadow card animation.
        /// </summary>
        [Fact]
        public async Task The_rounds_puzzles_fly_onto_the_cards_and_onto_the_preview_cards_of_cards_out_of_sight()
        {
            using (var room = new BingoScope(new RoomServer(), b => new ShadowCardModule().Load(b)))
            {
                room.Bootstrap(room.Scope.Resolve<IShadowCardInfoProvider>().Id);
                var animator = room.Scope.Resolve<IShadowCardAnimator>();
                // Two cards: the first in sight, the second out of sight (its preview card shows it); the views over
                // blank scenes, the first card's puzzle widget below the anim view and the second's preview card right
                // of it.
                var anim = new ShadowCardAnimView(room.BlankScene("shadow_card_anim"), null);
                var widgets = new[] { 0, 1 }.Select(i => new CollectionItemPreviewWidgetView(room.BlankScene($"item_achive_preview_{i}"), null)).ToArray();
                var previews = new[] { 0, 1 }.Select(i => new PreviewCardView(room.BlankScene($"preview_card_{i}"), null, n => null)).ToArray();
                widgets[0].Target.TransformModel.Position = new Vector2D(0, 400);
                previews[1].ShadowCardPlaceholder.TransformModel.Position = new Vector2D(600, 0);
                var cards = new[] { 0, 1 }.Select(i => Defaults<IBingoCard>.With(("CollectionId", 10 + i),
                    ("View", Defaults<ICardView>.With(("Visible", i == 0), ("CollectionItemPreviewWidgetView", widgets[i]))))).ToArray();
                var items = new[] { 0, 1 }.ToDictionary(i => i, i => Defaults<ICollectionItemView>.With(("Content", new ContainerNode(room.Game))));
                var pulse = (FramePulse)anim.Content.GetFramePulse();

                var flying = animator.ShowFlyingShadowPuzzlesAsync(anim, cards, items, previews, CancellationToken.None);
                await BingoScope.Until(() => items[1].Content.TransformModel.Position.X > 0, () => pulse.Pulsate(100f));
                Assert.Equal(0, items[1].Content.TransformModel.Position.Y);
                Assert.Equal(0, items[0].Content.TransformModel.Position.X);
                Assert.True(items[0].Content.TransformModel.Position.Y > 0);
                // The flight ends with the items back in their slots for the cards that take them.
                await BingoScope.Until(() => flying.IsCompleted, () => pulse.Pulsate(100f));
                Assert.All(items.Values, item => Assert.Equal(Vector2D.Zero, item.Content.TransformModel.Position));

                await animator.ShowApplyingShadowPuzzlesAsync(cards, items, previews, id => false, CancellationToken.None);
                Assert.All(new[] { 0, 1 }, i => Assert.Same(items[i].Content.Parent, widgets[i].Content.FindById<ContainerNode>("item_ph")));
                Assert.All(previews, preview => Assert.True(((IControlComponentHolder)preview.Content.FindById<AbstractNode>("card_states")).InState("shadowcard_anim")));
            }
        }
    }
}
