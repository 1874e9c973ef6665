using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.CardDiscount.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class CardDiscountTests
    {
        /// <summary>
        /// A card discount the city's modules carry puts its bundles discount provider on top of the room's
        /// "BundlesDiscountProvider" set (over the bff module's Default one); its per-mode discounts, which the
        /// module's select-bundle rack shows on the mode selector, come from its info provider.
        /// </summary>
        [Fact]
        public async Task A_card_discount_from_the_city_modules_prices_the_bundles_with_its_discount_provider()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The bff, pre-game rack and card discount modules in BingoModules' order.
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.PreGameRack.PreGameRackModule().Load(b);
                new BB.Bingo.RoomModules.CardDiscount.CardDiscountModule().Load(b);
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<System.Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>()));
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
                // The game's boosts and network calls: no boost is activated and no request is made here.
                b.RegisterInstance(Defaults<BB.Features.Boosts.IBoostsManager>.Create());
                b.RegisterInstance<System.Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(() => Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
                b.RegisterInstance(Defaults<global::ApiCommunication.API.Infra.Conveyor.IRequestConveyor>.Create());
                b.RegisterInstance(new BB.Features.Communication.ServerSession("s", 1, "t", new BB.Features.OneReward.OneRewardInfo(), System.DateTime.UtcNow, "", false, "", "", 7));
            }))
            {
                // The city's modules: a 25 % card discount on the first mode.
                var discount = room.Scope.Resolve<ICardDiscountInfoProvider>();
                ((IModuleCollector)discount).Collect(new CityModuleDto { card_discount = new CardDiscountDto
                {
                    boostData = new BoostDataDto { percent = "25%" },
                    modes = new[] { new ModeSettingsDto { modeBoostActive = true, bffWidgetStatus = "activated", modeWidgetPercent = "25%" } }
                } });

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var create = room.Scope.Resolve<ICreateControllerCommand>();
                await create.CreateAndAddController<ModuleBehaviorController, ModuleBehaviorController.Parameters>(
                    root, new ModuleBehaviorController.Parameters("bff"), null, null, room.Canvas).LoadAsync(CancellationToken.None);
                await create.CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(discount.Id, discount.Type)), null, null, room.Canvas).LoadAsync(CancellationToken.None);

                Assert.IsType<CardDiscountBundlesDiscountProvider>(room.Scope.Resolve<IBundlesDiscountProvider>());
                Assert.True(discount.ModeDiscounts[0].ModeDiscountAvailable);
            }
        }
    }
}
