/*
 * Builds by hand the item_achieved node tree that CollectionItemAchievedView reads and serves that
 * view through the resource command. It then asks the card animation view factory for the achieved
 * view in a city whose collection type is Puzzle. The result must be the very same view, with the
 * collection_type node's state machine on collection_puzzle and not on collection_card. The
 * session, city facade and collections are wired so that city 1 and its empty collection can be
 * found.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Factories;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using Core;
using Ioc;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class ItemAchievedTests
    {
        [Fact]
        public async Task A_card_won_in_a_puzzle_city_shows_its_item_in_the_puzzle_frame()
        {
            // The card's item_achieved scene (not part of the game's code), as its view reads it.
            var game = new TestGame();
            // Node ids and nesting follow what the view looks up: item_achieved holds
            // collection_type, which holds item_container (with the item_ph placeholder) and
            // new_badge.
            var scene = new ContainerNode(game);
            var itemAchieved = new ControlNode(game) { Id = "item_achieved" };
            var collectionType = new ControlNode(game) { Id = "collection_type" };
            var itemContainer = new ContainerNode(game) { Id = "item_container" };
            scene.AddChild(itemAchieved);
            itemAchieved.AddChild(collectionType);
            collectionType.AddChild(itemContainer);
            collectionType.AddChild(new ControlNode(game) { Id = "new_badge" });
            itemContainer.AddChild(new ContainerNode(game) { Id = "item_ph" });
            // Both states are exclusive, so activating one leaves the other inactive; the asserts
            // below check both sides.
            collectionType.StateMachine.AddState(new ExclusiveState("collection_card"));
            collectionType.StateMachine.AddState(new ExclusiveState("collection_puzzle"));
            // The view is made here so the test keeps a reference to it and to the nodes it wraps.
            var achieved = new CollectionItemAchievedView(scene, null);
            // City 1 has CollectionType Puzzle, the value that the asserts expect to select the
            // puzzle state.
            var city = Defaults<BB.Features.City.ICityFacade>.With(("City", new CityModel { Id = 1, CollectionType = CollectionType.Puzzle }));
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The session's CityId of 1 matches the city facade's Id and the key of
                // Collections, and its lookup returns this same city for any id.
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 1 }, id => city,
                    new BB.Features.Communication.GameSession { Collections = new Dictionary<int, Collection> { [1] = new Collection(1, new CollectionItem[0]) } }));
                // ExecuteAsync returns the prebuilt view wrapped in an OperationResult, so the
                // factory receives this exact instance.
                b.RegisterInstance(Defaults<BB.Features.Resources.ICreateResourceCommand>.With(("ExecuteAsync", Task.FromResult(new OperationResult<ICollectionItemAchievedView>(achieved)))));
                // The won item's view.
                b.RegisterInstance(Defaults<BB.Features.Rewards.ICollectionItemViewFactory>.With(("CreateCollectionItemViewAsync",
                    Task.FromResult(new OperationResult<ICollectionItemView>(Defaults<ICollectionItemView>.With(("Content", new ContainerNode(game))))))));
            }))
            {
                var result = await room.Scope.Resolve<ICardAnimationViewFactory>().CreateCollectionItemAchievedViewAsync(7, CancellationToken.None);

                // Same checks reference identity: the factory passes on the view it got from the
                // resource command.
                Assert.Same(achieved, result.Result);
                Assert.True(collectionType.StateMachine.FindStateById("collection_puzzle").IsActive);
                Assert.False(collectionType.StateMachine.FindStateById("collection_card").IsActive);
            }
        }
    }
}
