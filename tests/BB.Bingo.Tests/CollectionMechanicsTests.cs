using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.CollectionMechanics;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.City.Tiers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Collections;
using BB.Features.Resources;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Nodes;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Bingo.Tests
{
    public class CollectionMechanicsTests
    {
        [Fact]
        public async Task The_collections_module_bootstrapped_by_its_id_shows_the_tiers_collected_items_between_rounds_and_not_while_cards_are_bought()
        {
            var game = new TestGame();
            // The widget's scene (not part of the game's code), as its view reads it.
            var widgetNode = new ContainerNode(game);
            widgetNode.AddChild(new TextRendererNode(game) { Id = "amount_tf" });
            widgetNode.AddChild(new ControlNode(game) { Id = "collection_pass_indication" });
            widgetNode.AddChild(new ButtonNode(game) { Id = "collection_overview_btn" });
            var widget = new CollectionMechanicsPreRoundWidgetView(widgetNode, null);
            // The city's current tier: 3 of its 10 items collected.
            var tier = Defaults<ITier>.With(("GetCollectionProgress", new CollectionProgress(3, 10)));
            var city = Defaults<BB.Features.City.ICityFacade>.With(("TiersInfo", Defaults<ITiersInfo>.With(("GetCurrentTier", tier))), ("City", new BB.Features.City.Models.CityModel { Id = 1 }));
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new CollectionMechanicsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the collections: the config files (none loads here), the
                // asset downloads, the room's session, the inventory, the collection pass and the widget's scene.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 1 }, id => city, new BB.Features.Communication.GameSession()));
                b.RegisterInstance(Defaults<BB.Features.Rewards.Converters.IRewardConverter>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.IOpenUserInventoryCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.Collections.ICollectionsEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.CitiesCompleted.ICitiesCompletedEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.CollectionPass.Common.ICollectionPassManager>.Create());
                b.RegisterInstance(Defaults<ICreateResourceCommand>.With(("ExecuteAsync", Task.FromResult(new OperationResult<ICollectionMechanicsPreRoundWidgetView>(widget)))));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var collections = room.Scope.Resolve<ICollectionMechanicsInfoProvider>();
                Assert.True(((IModuleCollector)collections).Collect(new CityModuleDto { collections = new CollectionMechanicsDto { skinName = "albums" } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(collections.Id, collections.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);
                // Its config does not load on the engine stand-in, so the default applies.
                Assert.Same(CollectionMechanicsConfig.Default, collections.Config);

                // A round's summary puts the widget up on the room's right screen with the tier's count.
                var rightScreen = ((IBingoRoomLayoutView)room.Scope.ResolveKeyed(typeof(IBingoRoomLayoutView), "BingoRoomLayout")).GetNode<ContainerNode>("right_screen");
                events.Room.RoundSummary.Started.Raise();
                Assert.Same(widgetNode, Assert.Single(rightScreen.Children));
                Assert.Equal("3/10", widgetNode.FindById<TextRendererNode>("amount_tf").TextRenderer.Text);

                // Buying the next round's cards takes it down.
                events.Room.CardsBuying.Raise(1);
                Assert.Empty(rightScreen.Children);
                root.RemoveController(module);
            }
        }
    }
}
