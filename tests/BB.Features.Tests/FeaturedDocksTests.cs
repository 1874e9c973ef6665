/*
 * Tests the featured docks feature. The first test loads FeaturedDocksModule and
 * ShowingBehaviorModule into Autofac with recording dock and icon objects and blank answers for
 * the features that items come from. It collects a server answer in the "Authenticated" scope,
 * starts FeaturedDocksController under a root, and ticks the game until the dock is shown and then
 * hidden, checking the calls it made. Two tests drive CraftFeaturedDockIconController: one stops
 * it before any item, and the other feeds an item and a delayed view and checks the balances
 * shown. The last builds a slots dock whose tab holds an empty page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.City.Models;
using BB.Features.Composition;
using BB.Features.Decoration;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Views;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Resources.Loader;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class FeaturedDocksTests
    {
        /// <summary>The lobby's collapsed dock as the player sees it: how many slots it shows.</summary>
        private class CollapsedDock : Popup<Unit>, IFeaturedDocksCollapsedPopup
        {
            /// <summary>
            /// Each call is recorded as text in order, for example "no top" followed by "items 2".
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            /// <summary>
            /// Set by OnHid. The test ticks the game until this becomes true.
            /// </summary>
            public bool Hid;

            /// <summary>
            /// The popup is built over a new, empty ContainerNode with null as the base's second
            /// argument.
            /// </summary>
            public CollapsedDock(Game game) : base(new ContainerNode(game), null) { }

            public IReadOnlyList<IFeaturedDockIconComponent> TopIconComponents => Array.Empty<IFeaturedDockIconComponent>();
            public IReadOnlyList<IFeaturedDockIconComponent> IconComponents => Array.Empty<IFeaturedDockIconComponent>();
            public Task ShowDockUnlockingAsync() => Task.CompletedTask;
            public Task ShowDockAsync() => Task.CompletedTask;
            public Task HideDockAsync() => Task.CompletedTask;
            public void ShowTopItems(int itemsCount) => Shown.Add("top " + itemsCount);
            public void HideTopItems() => Shown.Add("no top");
            public void SetItems(int itemsCount) => Shown.Add("items " + itemsCount);
            public void SetDecoration(string path) { }
            protected override void OnHid() => Hid = true;
        }

        /// <summary>The dock's icons: the items it is given to show (their art is downloaded content).</summary>
        private class Icons : IFeaturedDockIconsManager
        {
            /// <summary>
            /// Records "Type Id" for each collapsed item, in the order the configuration lists
            /// them.
            /// </summary>
            public readonly List<string> Items = new List<string>();
            public void UpdateConfiguration(FeaturedDockConfiguration configuration) =>
                Items.AddRange(configuration.CollapsedItems.Select(i => i.Type + " " + i.Id));
        }

        /// <summary>
        /// Builds an album item with card_size 1. The order argument becomes its
        /// collapsed_sort_index.
        /// </summary>
        private static ItemDto Album(int id, int order) => new ItemDto
        {
            id = id, type = "album", collapsed_sort_index = order, data = new DataDto { card_size = 1 }
        };

        [Fact]
        public async Task The_collapsed_dock_shows_the_items_of_the_servers_featured_docks_answer()
        {
            var game = new AgeGateTests.TestGame();
            // Settings the module reads from IDynamicConfig: seasonal tab id 3 and bonus tab id 4.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "featured_docks:\n  seasonal_tab_id: 3\n  bonus_tab_id: 4\n")));
            var dock = new CollapsedDock(game);
            var icons = new Icons();
            // The featured docks part of the server's account answer: the bingo lobby's dock has one
            // tab and two albums in its collapsed dock.
            var answer = new FeaturedDocksDto
            {
                bingo = new FeaturedDockDto
                {
                    tabs = new[] { new TabDto { id = 1, label = "Events", pages = new[] { new PageDto { items = new[] { Album(12, 1) } } } } },
                    collapsed_dock = new CollapsedDockDto { items = new[] { Album(12, 1), Album(15, 2) } }
                },
                slots = new FeaturedDockDto { tabs = new TabDto[0], collapsed_dock = new CollapsedDockDto() }
            };

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new BB.Features.FeaturedDocks.Composition.FeaturedDocksModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                // ExternallyOwned keeps the container from disposing the dock. The assertions read
                // the dock after the container's using block has ended.
                builder.RegisterInstance<IFeaturedDocksCollapsedPopup>(dock).ExternallyOwned();
                builder.RegisterInstance<IFeaturedDockIconsManager>(icons);
                // The dock's packages are there once downloaded (a download finishes after the start).
                builder.RegisterInstance(Answers.Of<IPreloadResourcesCommand>(("ExecuteAsync", (Func<object[], object>)(_ => Task.Run(() => true)))));
                builder.RegisterInstance(Answers.Of<IViewDecorator>());
                builder.RegisterInstance(Answers.Of<IFeatureFactory>());
                // The album facade gets real answers: status Open, and TryGetViewOnlyInTime sets
                // its out argument to default and returns false. For this reason the loop below
                // skips IAlbumFacade and IFeaturedDocksBadgeDataRepository. For every other
                // interface parameter of FeaturedDocksItemModelFactory's first constructor, plus
                // ICityMapper and the special events builder, it registers a blank answer through
                // reflection over Answers.Of.
                builder.RegisterInstance(Answers.Of<BB.Features.Albums.Common.IAlbumFacade>(
                    ("GetStatus", BB.Features.Albums.Common.Status.AlbumStatus.Open),
                    ("TryGetViewOnlyInTime", (Func<object[], object>)(args => { args[1] = default(DateTime); return false; }))));
                // The other features the dock's items come from (albums, events, cities, chef...) and
                // their art paths: blank answers, as no album is expired or counted here.
                foreach (var type in typeof(FeaturedDocksItemModelFactory).GetConstructors()[0].GetParameters()
                             .Select(p => p.ParameterType).Append(typeof(BB.Features.City.ICityMapper)).Append(typeof(BB.Features.SpecialEvents.Common.ISpecialEventsFeaturedDocksItemBuilder))
                             .Where(t => t.IsInterface && t != typeof(IFeaturedDocksBadgeDataRepository) && t != typeof(BB.Features.Albums.Common.IAlbumFacade)))
                    builder.RegisterInstance(type, typeof(Answers).GetMethod(nameof(Answers.Of)).MakeGenericMethod(type)
                        .Invoke(null, new object[] { Array.Empty<(string, object)>() }));
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<Game>(game);
                // The game-thread environment is registered under the Threads.Game key.
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
                // UI creation resolves through the container itself, and overlays come from
                // NoOverlay.
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                using (var session = container.OpenScope("Authenticated"))
                {
                    // The answer arrives with the player's account data, before the lobby shows the dock.
                    session.Resolve<IFeaturedDocksCollector>().Collect(answer, 1765700000);
                    // The game is initialized only after the answer has been collected, and before
                    // the canvas and root exist.
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        session.Resolve<IShowingBehaviorManager>());
                    var root = session.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    session.Resolve<ICreateControllerCommand>().CreateAndAddController<FeaturedDocksController, FeaturedDockControllerParameters>(
                        root, new FeaturedDockControllerParameters(CityType.Bingo), viewContext: viewContext, canvas: canvas);

                    // The preload command completes on Task.Run, off the game loop. The game is
                    // ticked until the icons hold items and the dock's show task has finished.
                    await AgeGateTests.TickUntil(game, () => icons.Items.Count > 0 && dock.WaitUntilShowedAsync().IsCompleted);
                    // The dock's show (an async void handler that may run on past the session) ends
                    // before the session is disposed.
                    root.Stop();
                    // Stopping the root hides the dock, and ticking continues until OnHid has run.
                    await AgeGateTests.TickUntil(game, () => dock.Hid);
                }
            }

            // Top items are hidden, and the collapsed dock is set to the two items in the answer.
            Assert.Equal(new[] { "no top", "items 2" }, dock.Shown);
            // Album 12 has sort index 1 and album 15 has index 2, yet the expected order is 15
            // first, then 12.
            Assert.Equal(new[] { "Album 15", "Album 12" }, icons.Items);
        }

        [Fact]
        public void A_craft_dock_icon_stopped_before_its_item_arrives_stops()
        {
            // Every dependency the icon does not need before an item arrives is passed as null,
            // and the context provider gives default answers.
            var icon = new BB.Features.Craft.FeaturedDocks.CraftFeaturedDockIconController(
                new FeaturedDockIconControllerBase.Parameters(new FeaturedDockIconContext(null, null)),
                Answers.Of<IFeaturedDockIconContextProvidersHolder>(("Get", Answers.Of<IFeaturedDockIconContextProvider>())),
                new FeaturedDockEventAggregator(), null, Answers.Of<BB.Features.Craft.Common.ICraftDataProvider>(), null,
                new IFeaturedDockCustomClickHandler[0]);
            icon.Initialize();
            icon.Start();

            icon.Stop();

            // Even with no item ever delivered, Stop must leave the icon in the Stopped state.
            Assert.Equal(ControllerState.Stopped, icon.State);
        }

        [Fact]
        public async Task A_craft_dock_icon_shows_the_players_balances_once_its_view_arrives()
        {
            var game = new AgeGateTests.TestGame();
            var counters = new List<string>();
            // AsNewCounter and AsNewMarketCounter record the value they receive as "event n" and
            // "market n".
            var view = Answers.Of<BB.Features.Craft.FeaturedDocks.ICraftDockView>(("Content", new ContainerNode(game)),
                ("AsNewCounter", (Func<object[], object>)(a => { counters.Add("event " + a[0]); return null; })),
                ("AsNewMarketCounter", (Func<object[], object>)(a => { counters.Add("market " + a[0]); return null; })));
            // The icon's art arrives from the remote loader after a download; its lock wrapper does not load here.
            var arrived = new TaskCompletionSource<OperationResult<BB.Features.Craft.FeaturedDocks.ICraftDockView>>();
            // IsLoaded is true. LoadAsync returns the pending arrived task for "craft_icon", and
            // an already completed empty result for any other path, such as the wrapper.
            var loader = Answers.Of<BB.Assets.Download.IRemoteResourceLoader>(("IsLoaded", true), ("LoadAsync", (Func<object[], object>)(a =>
                (string)a[0] == "craft_icon" ? (object)arrived.Task : Task.FromResult(new OperationResult<ILockableDockWrapperView>()))));
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new BB.Features.Craft.Composition.CraftModule().Load(builder);
                builder.RegisterInstance(loader);
                builder.Build();
                // Captures the handler the icon adds to the provider's Updated event through its
                // add accessor, so the test can raise Updated itself.
                Action<FeaturedDockIconContext> updated = null;
                var icon = new BB.Features.Craft.FeaturedDocks.CraftFeaturedDockIconController(
                    new FeaturedDockIconControllerBase.Parameters(new FeaturedDockIconContext(null, null)),
                    Answers.Of<IFeaturedDockIconContextProvidersHolder>(("Get", Answers.Of<IFeaturedDockIconContextProvider>(
                        ("add_Updated", (Func<object[], object>)(a => updated = (Action<FeaturedDockIconContext>)a[0]))))),
                    new FeaturedDockEventAggregator(), new BB.Features.FeaturedDocks.Composition.DockIconWrapperFactory(container),
                    Answers.Of<BB.Features.Craft.Common.ICraftDataProvider>(("IsContextInitialized", true), ("SymbolsBalance", 7), ("MarketSymbolsBalance", 3)),
                    null, new IFeaturedDockCustomClickHandler[0]);
                // The game is initialized and the canvas set before Initialize and Start.
                game.Initialize();
                icon.SetCanvas(new ContainerNode(game));
                icon.Initialize();
                icon.Start();

                // The dock's craft item, whose badges carry no balances.
                updated(new FeaturedDockIconContext(new BB.Features.FeaturedDocks.Models.Item(Array.Empty<BB.Features.FeaturedDocks.Models.Badge>())
                    { Type = BB.Features.FeaturedDocks.Models.ItemType.Craft, ResourcePath = "craft_icon", IconWrapperResourcePath = "craft_wrapper" },
                    Answers.Of<IFeaturedDockIconComponent>()));
                // The view completes only after the item has been delivered, so the icon must
                // handle a view that arrives later.
                arrived.SetResult(new OperationResult<BB.Features.Craft.FeaturedDocks.ICraftDockView>(view));

                // Both counters are expected, fed from the data provider: SymbolsBalance 7 and
                // MarketSymbolsBalance 3.
                await AgeGateTests.TickUntil(game, () => counters.Count == 2);
                Assert.Equal(new[] { "event 7", "market 3" }, counters);
                // The icon is stopped while the container is still alive.
                icon.Stop();
            }
        }

        [Fact]
        public void A_slots_tab_page_without_items_leaves_the_other_pages_in_the_dock()
        {
            // Each item DTO becomes a visible Item carrying the DTO's id.
            var items = Answers.Of<IFeaturedDocksItemModelFactory>(("Create", (Func<object[], object>)(args =>
                new OperationResult<BB.Features.FeaturedDocks.Models.Item>(new BB.Features.FeaturedDocks.Models.Item(Array.Empty<BB.Features.FeaturedDocks.Models.Badge>())
                    { Id = ((ItemDto)args[0]).id, IsVisible = true }))));
            // The city mapper returns each incoming id unchanged.
            var builder = new FeaturedDocksModelBuilder(items, Answers.Of<BB.Features.FeaturedDocks.Converters.IFeaturedDocksConverter>(),
                Answers.Of<IFeaturedDocksSettings>(), Answers.Of<BB.Features.City.ICityMapper>(("MapIncomingId", (Func<object[], object>)(args => args[0]))));

            // Tab 1 has a page with no items set, followed by a page holding album 12.
            var dock = builder.GetSlotsDock(new FeaturedDockDto
            {
                tabs = new[] { new TabDto { id = 1, pages = new[] { new PageDto(), new PageDto { items = new[] { Album(12, 1) } } } } },
                collapsed_dock = new CollapsedDockDto()
            });

            // Across all pages only id 12 remains, so the empty page does not drop the page after
            // it.
            Assert.Equal(new[] { 12 }, dock.Tabs.Single().Pages.SelectMany(p => p.Items).Select(i => i.Id));
        }
    }
}
