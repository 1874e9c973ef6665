using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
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
    }
}
