using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using Monosyne.Scene.V3;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle;
using BB.Commands;
using BB.Controllers;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class PreGameRackTests
    {
        /// <summary>
        /// The bundles' prices in the pre-game rack take the discount provider on top of the room's
        /// "BundlesDiscountProvider" set: in a room without a free round or mode sale that is the bff module's
        /// Default one (the free-round provider takes over only while the rack's mods make its item available).
        /// </summary>
        [Fact]
        public async Task A_room_without_a_free_round_prices_the_bundles_with_the_default_discount_provider()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The bff and pre-game rack modules in BingoModules' order.
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.PreGameRack.PreGameRackModule().Load(b);
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
            }))
            {
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters("bff"), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                Assert.IsType<BundlesDiscountProvider>(room.Scope.Resolve<IBundlesDiscountProvider>());
            }
        }

        /// <summary>
        /// The bundles rack opens on its select-bundles tab, which PurchaseBundlesController makes by its type; the tab makes
        /// its select-bundle rack as it initializes. Both take the room's layout (registered as "BingoRoomLayout").
        /// </summary>
        [Fact]
        public void The_bundles_racks_select_bundles_tab_is_created_with_its_select_bundle_rack_on_the_rooms_layout()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.PreGameRack.PreGameRackModule().Load(b);
                new BB.Bingo.RoomModules.ExplanationVideo.ExplanationVideoModule().Load(b);
                new BB.Bingo.RoomModules.TreasureChests.TreasureChestsModule().Load(b);
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
                // The game's popups and network calls: no popup is shown and no request is made here.
                b.RegisterInstance(new ViewContextFactory((view, tag) => Defaults<IViewContext>.Create()));
                b.RegisterInstance<System.Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(() => Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.Bff.IBffApi>.Create());
                // The game's free rounds, featured games and bundle settings, kept outside the room.
                b.RegisterInstance(Defaults<BB.Features.CityFreeRounds.IBingoRoundsEventsProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.FeaturedSystem.IFeaturedSystemGameConfigs>.Create());
                b.RegisterInstance(Defaults<BB.Features.SelectBundles.ISelectBundlesSettings>.Create());
                b.RegisterInstance<System.Func<int, BB.Features.CityEvents.ICityEventsProvider>>(id => Defaults<BB.Features.CityEvents.ICityEventsProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.Boosts.IBoostsManager>.Create());
                b.RegisterInstance(Defaults<BB.Features.Quests.IQuestsRepository>.Create());
                b.RegisterInstance(Defaults<BB.Features.City.ICityDataRepository>.Create());
                // The game's rewards, purchases and analytics: nothing is bought or reported here.
                b.RegisterInstance(Defaults<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsManager>.Create());
                b.RegisterInstance(Defaults<BB.Features.IndicationConfig.IIndicationConfigCollector>.Create());
                b.RegisterInstance(Defaults<BB.Features.Credits.OutOfCredits.IHandleOutOfCreditsCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.Analytics.AppSee.IAppSee>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.Purchase.IPurchaseApi>.Create());
            }))
            {
                // The bff and pre-game rack module controllers put their default discounts and bundle views on top when the room starts them.
                var priorities = room.Scope.Resolve<BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService>();
                priorities.RegisterItemFor("BundlesDiscountProvider", BB.Bingo.Room.Common.PriorityService.PrioritySets.BundlesDiscountProviderPriority.Default);
                priorities.RegisterItemFor("PurchaseBundleViewPool", BB.Bingo.Room.Common.PriorityService.PrioritySets.PurchaseBundleViewPoolPriority.Default);
                var tab = room.Scope.Resolve<IControllerFactory>().CreateExByType<ControllerBase>(typeof(SelectBundlesModeRackController)).WithCanvas(room.Canvas).Build();

                Assert.IsType<SelectBundlesModeRackController>(tab);
                Assert.Equal(ControllerState.Initialized, tab.State);
            }
        }

        /// <summary>
        /// On a mode switch the select-bundle rack (SelectBundleRackController, which the select-bundles tab makes and calls
        /// on each switch of the legacy bundles rack) fills the room's rack view with the mode's bundles: a bundle view from
        /// the room's pool for each bundle, each with its bundle and the chest icon of its chest's level; the views go back to
        /// the pool on the next switch.
        /// </summary>
        [Fact]
        public async Task A_mode_switch_fills_each_bundle_of_the_rack_with_its_chest()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The bff, pre-game rack and treasure chests modules in BingoModules' order.
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.PreGameRack.PreGameRackModule().Load(b);
                new BB.Bingo.RoomModules.TreasureChests.TreasureChestsModule().Load(b);
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
                b.RegisterDelegate<BB.Assets.IUiFactory>(c => new PlaceholderScenes(c.Resolve<IContainer>(), c.Resolve<Monosyne.Game>()));
                b.RegisterDelegate<BB.Features.Resources.ICreateResourceCommand>(c => new RemoteArt(c.Resolve<Monosyne.Game>())).InstancePerLifetimeScope();
                // The game's remote art and map paths the rack's unlock panel takes, kept outside the room.
                b.RegisterInstance(Defaults<BB.Assets.Download.IRemoteResourceLoader>.Create());
                b.RegisterInstance(Defaults<BB.Features.MapMilestones.IMapMilestoneResourcesPathResolver>.Create());
            }))
            {
                // The bff and pre-game rack module controllers put their default discounts and bundle views on top when the room starts them.
                var priorities = room.Scope.Resolve<BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService>();
                priorities.RegisterItemFor("BundlesDiscountProvider", BB.Bingo.Room.Common.PriorityService.PrioritySets.BundlesDiscountProviderPriority.Default);
                priorities.RegisterItemFor("PurchaseBundleViewPool", BB.Bingo.Room.Common.PriorityService.PrioritySets.PurchaseBundleViewPoolPriority.Default);
                var art = (RemoteArt)room.Scope.Resolve<BB.Features.Resources.ICreateResourceCommand>();
                // The room's bundles rack with its select-bundle rack view.
                var rack = room.Scope.Resolve<BB.Assets.IUiFactory>().Create<ISelectBundleRackView>();
                var layout = room.Scope.ResolveKeyed<BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView>("BingoRoomLayout");
                layout.RegisterView<IPurchaseBundlesBaseView, NullPurchaseBundlesBaseView>("purchse_bundles_base_view");
                layout.SetView(Defaults<IPurchaseBundlesBaseView>.With(("Content", new ContainerNode(room.Game)),
                    ("PurchaseBundlesView", Defaults<IPurchaseBundleRackView>.With(("SelectBundleRackView", rack)))));
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var selectBundle = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<SelectBundleRackController>(root, null, null, room.Canvas);
                var mode = new ModeModel
                {
                    Availability = new AvailabilityModel(),
                    Bundles = new[] { (cards: 1, chest: 2), (cards: 3, chest: 4) }
                        .Select(b => new BundleModel { CardAmount = b.cards, Price = 10, Chest = new ChestModel(null, b.chest) }).ToArray()
                };

                await selectBundle.SetModeAsync(mode, true, true);

                Assert.Equal(mode.Bundles, rack.BundleViews.Select(view => view.DataModel));
                var paths = room.Scope.Resolve<BB.Bingo.RoomModules.TreasureChests.Common.ITreasureChestsPathResolver>();
                foreach (var (view, bundle) in rack.BundleViews.Zip(mode.Bundles))
                {
                    var chest = art.Views[paths.ResolveChestIconPath(bundle.Chest.Level)].Content;
                    Assert.Contains(view.Content, Ancestors(chest));
                }

                // Switched again, the rack gives the views it took back to the room's pool, which hands them out again.
                var taken = rack.BundleViews.ToArray();
                await selectBundle.SetModeAsync(mode, true, false);
                Assert.Equal(taken, rack.BundleViews);
            }
        }

        /// <summary>
        /// Stars won in the room's city while the rack's stars widget is still loading animate the widget once it is there.
        /// </summary>
        [Fact]
        public async Task Stars_won_while_the_stars_widget_loads_animate_it_once_it_is_there()
        {
            var game = new TestGame();
            var stars = new StarsEvents();
            var loading = new TaskCompletionSource<Core.IOperationResult<BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views.IStarsBffWidgetView>>();
            var session = Defaults<BB.Bingo.Common.Session.IBingoSession>.With(("City", new BB.Features.City.Models.CityModel { Id = 1 }),
                ("StarsProgress", new BB.Features.Stars.Models.StarsProgressInfo(new BB.Features.Models.Collections.StarsProgressItem { StarsAmount = 2 },
                    new BB.Features.City.Models.StarsProgressModel(0, new[] { 1, 2, 3 }, 0), 0)));
            var layout = Defaults<BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView>.With(("GetView", Defaults<IPurchaseBundlesBaseView>.With(
                ("PurchaseBundlesView", Defaults<IPurchaseBundleRackView>.With(("GetOverCardSelectionRackPlaceholder", new ContainerNode(game)))))));
            var widget = new BB.Bingo.RoomBasis.Header.HeaderTable.Regular.StarsBffWidgetController(stars, session, Defaults<BB.Features.Inventory.IOpenUserInventoryCommand>.Create(),
                Defaults<BB.Bingo.RoomBasis.Header.Common.IHeaderViewsFactory>.With(("CreateStarsBffWidgetViewAsync", loading.Task)), layout);
            widget.Initialize();
            widget.Start();

            stars.StarsAdded(1, 1);
            var view = new StarsView(game);
            loading.SetResult(new Core.OperationResult<BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views.IStarsBffWidgetView>(view));

            await BingoScope.Until(() => view.Milestone == 2, () => { });
        }

        private sealed class StarsEvents : BB.Features.Stars.IStarsProgressEventProducer
        {
            public Action<int, long> StarsAdded = (city, amount) => { };
            event Action<int, long> BB.Features.Stars.IStarsProgressEventProducer.StarsAdded { add => StarsAdded += value; remove => StarsAdded -= value; }
            public event Action<int, int> ProgressAdded;
        }

        private sealed class StarsView : BB.Assets.ContentView, BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views.IStarsBffWidgetView
        {
            public int Milestone;
            public StarsView(Monosyne.Game game) : base(new ContainerNode(game), null) { }
            public event Action Clicked;
            public Task ChangeStateAsync(int milestone, CancellationToken token) { Milestone = milestone; return Task.CompletedTask; }
            public void SetState(int starsAmount) { }
        }

        private static IEnumerable<AbstractNode> Ancestors(AbstractNode node)
        {
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
                yield return parent;
        }

        /// <summary>
        /// The game's views as its UI factory makes them (the game's UiControlResolver: the view registered for the type,
        /// over its scene), each over the blank placeholder scene the engine stand-in's content loader makes for a scene the
        /// game's package lacks.
        /// </summary>
        internal sealed class PlaceholderScenes : BB.Assets.IUiFactory
        {
            private readonly BB.Assets.UiControlResolver _controls;
            private readonly Monosyne.Game _game;

            public PlaceholderScenes(IContainer container, Monosyne.Game game)
            {
                _controls = new BB.Assets.UiControlResolver(container);
                _game = game;
            }

            public TView Create<TView>(bool initialize = true) where TView : BB.Assets.IContentView
                => _controls.Resolve<TView>(new Monosyne.Content.ContentManager(_game, null).Load<ContainerNode>(typeof(TView).Name), null);
            public TView Create<TView>(string path, bool initialize = true) where TView : BB.Assets.IContentView => Create<TView>(initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : BB.Assets.IContentView { view = Create<TView>(initialize); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : BB.Assets.IContentView { view = Create<TView>(initialize); return true; }
        }

        /// <summary>
        /// The city's PvP block with items on the cards: the PvP info keeps those items, which the PvP badge of the buy-card
        /// screen follows.
        /// </summary>
        [Fact]
        public void The_city_pvp_items_on_cards_reach_the_pvp_info()
        {
            var pvp = new BB.Bingo.RoomModules.Pvp.Common.PvpDataConverter().ToInfoModel(new BB.Features.Pvp.Common.Communication.CityPvpDto
            {
                itemsOnCards = new Dictionary<int, Dictionary<int, BB.Features.Communication.Authentication.Dto.ItemsOnCardsDto>>
                    { [1] = new Dictionary<int, BB.Features.Communication.Authentication.Dto.ItemsOnCardsDto> { [2] = new BB.Features.Communication.Authentication.Dto.ItemsOnCardsDto { current = 3, show = true } } }
            });

            var items = Assert.Single(pvp.ItemsOnCards);
            Assert.Equal(3, items.ItemsAmountCurrent);
        }
    }
}
