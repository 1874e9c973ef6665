/*
 * Checks that the collections module, loaded into a room scope with the game's outer services
 * registered and a puzzle city whose current tier reports 3 of 10, hangs its views on the room
 * layout and follows the round's events. Collect first hands the module its city data. A
 * ModuleLifecycleController under a started Root then loads the module by the provider's Id and
 * Type. Dispatching RoomBasisWasActivated puts the puzzle rack on "history_rack" and the widget on
 * "right_screen". Buying cards and the round summary then take the widget down and put it back.
 * Scenes answers every view request from views the test builds beforehand, so no asset is
 * downloaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Round.EndFlow.Steps;
using BB.Bingo.RoomModules.CollectionMechanics;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views;
using BB.Bingo.RoomModules.CollectionMechanics.RoundSummary;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Collections;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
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
        public async Task The_collections_module_bootstrapped_by_its_id_puts_up_a_puzzle_citys_rack_shows_the_tiers_count_between_rounds_and_its_next_tier_at_the_rounds_end()
        {
            // Scenes is created before the scope so that the same instance can be registered as
            // ICreateResourceCommand and still take its views after the scope is built, before the
            // module loads.
            var scenes = new Scenes();
            // The city's current tier: 3 of its 10 puzzle pieces collected.
            var tier = Defaults<ITier>.With(("GetCollectionProgress", new CollectionProgress(3, 10)));
            // The session registered below maps any city id to this facade, so the module always
            // sees city 1 with CollectionType Puzzle and the 3/10 tier.
            var city = Defaults<BB.Features.City.ICityFacade>.With(("TiersInfo", Defaults<ITiersInfo>.With(("GetCurrentTier", tier))),
                ("City", new CityModel { Id = 1, CollectionType = CollectionType.Puzzle }));
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The module's own registrations go in first, and the outer services follow in the
                // same builder.
                new CollectionMechanicsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the collections: the config files (none loads here), the
                // asset downloads, the room's session, the inventory, the collection pass, the puzzle panel and popup, the rewards and the scenes.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                // The lambda ignores the requested id and always returns the puzzle city, and
                // RoomModel's CityId is 1 to match CityModel.Id.
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 1 }, id => city, new BB.Features.Communication.GameSession()));
                b.RegisterInstance(Defaults<BB.Features.Rewards.Converters.IRewardConverter>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.IOpenUserInventoryCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.CollectionItems.CollectionPuzzles.ICollectionPuzzlePanelBuilder>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.Collections.ICollectionsEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.Experience.IExperienceEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.CitiesCompleted.ICitiesCompletedEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.CollectionPass.Common.ICollectionPassManager>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.Popups.Tiers.Puzzles.Common.IOpenPuzzleTierPopupCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsDispatcher>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsHandler>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsRepository>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
                // Registered under ICreateResourceCommand, every view the module asks for is
                // served from scenes.Views.
                b.RegisterInstance<ICreateResourceCommand>(scenes);
            }))
            {
                // The pre-round widget's scene, as its view reads it, and the puzzle rack's.
                var widgetNode = new ContainerNode(room.Game);
                widgetNode.AddChild(new TextRendererNode(room.Game) { Id = "amount_tf" });
                widgetNode.AddChild(new ControlNode(room.Game) { Id = "collection_pass_indication" });
                widgetNode.AddChild(new ButtonNode(room.Game) { Id = "collection_overview_btn" });
                var puzzleRackNode = new ContainerNode(room.Game);
                // Both views must be in the list before LoadAsync, because Scenes only returns
                // what it already holds.
                scenes.Views.Add(new CollectionMechanicsPreRoundWidgetView(widgetNode, null));
                // The rack view's Content is puzzleRackNode, so the identity check on
                // "history_rack" later proves that this exact view was placed.
                scenes.Views.Add(Defaults<IPuzzleRackView>.With(("Content", puzzleRackNode)));

                var events = room.Scope.Resolve<BingoEventAggregator>();
                var collections = room.Scope.Resolve<ICollectionMechanicsInfoProvider>();
                // The provider has to collect its city data before the lifecycle controller is
                // built, since that controller is keyed by the provider's Id and Type.
                Assert.True(((IModuleCollector)collections).Collect(new CityModuleDto { collections = new CollectionMechanicsDto { skinName = "albums" } }).Collected);

                // The root is started before the module controller is added to it as a child.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(collections.Id, collections.Type)), null, null, room.Canvas);
                // The load is awaited before any assertion, because the config and the
                // show-next-tier command are both settled during the load.
                await module.LoadAsync(CancellationToken.None);
                // Its config does not load on the engine stand-in, so the default applies.
                Assert.Same(CollectionMechanicsConfig.Default, collections.Config);
                // The round's end shows the next tier of the puzzle.
                Assert.IsType<ShowNextTierForPuzzleCommand>(room.Scope.Resolve<IShowNextTierCommand>());

                // The room basis is up: the puzzle city's rack goes on the history rack, and the widget
                // on the right screen with the tier's count.
                var layout = (IBingoRoomLayoutView)room.Scope.ResolveKeyed(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                // Nothing is placed on the layout before this event, and both views appear only
                // after it.
                module.DispatchDivingEvent(RoomBasisWasActivated.Default);
                // Assert.Single checks that the rack is the only child and returns it for the
                // identity check.
                Assert.Same(puzzleRackNode, Assert.Single(layout.GetNode<ContainerNode>("history_rack").Children));
                var rightScreen = layout.GetNode<ContainerNode>("right_screen");
                Assert.Same(widgetNode, Assert.Single(rightScreen.Children));
                // CollectionProgress(3, 10) is rendered as "3/10".
                Assert.Equal("3/10", widgetNode.FindById<TextRendererNode>("amount_tf").TextRenderer.Text);

                // Buying the round's cards takes the widget down; the round's summary puts it back.
                events.Room.CardsBuying.Raise(1);
                Assert.Empty(rightScreen.Children);
                events.Room.RoundSummary.Started.Raise();
                Assert.Same(widgetNode, Assert.Single(rightScreen.Children));
                // The module is removed from the root before the scope is disposed.
                root.RemoveController(module);
            }
        }

        /// <summary>A room module's scenes (not part of the game's code): each view asked for is the one of its type the test built.</summary>
        internal sealed class Scenes : ICreateResourceCommand
        {
            /// <summary>
            /// Views are matched by type in list order, so at most one view per type is ever
            /// served.
            /// </summary>
            public readonly List<IContentView> Views = new List<IContentView>();

            /// <summary>
            /// Returns the first view assignable to T, wrapped in a result. When none matches it
            /// returns an empty OperationResult&lt;T&gt;. The path, settings, context and token are
            /// ignored, and the task is already complete.
            /// </summary>
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView
                => Task.FromResult(Views.OfType<T>().Select(v => new OperationResult<T>(v)).FirstOrDefault() ?? new OperationResult<T>());
            /// <summary>
            /// Each shorter overload forwards to the full one, filling in a null path or context
            /// and initialize = true.
            /// </summary>
            public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, CancellationToken token) where T : IContentView => ExecuteAsync<T>(null, true, settings, null, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => ExecuteAsync<T>(null, true, settings, viewContext, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, CancellationToken token) where T : IContentView => ExecuteAsync<T>(path, true, settings, null, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => ExecuteAsync<T>(path, true, settings, viewContext, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, CancellationToken token) where T : IContentView => ExecuteAsync<T>(path, initialize, settings, null, token);
        }
    }
}
