using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomBasis.Bff.Common;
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
    }
}
