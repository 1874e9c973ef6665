using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomModules.TreasureChests.BrandedChest.Round;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class TreasureChestsTests
    {
        /// <summary>
        /// The treasure chests module decorates the room's cell mods' views, so a branded treasure mod on a card shows
        /// the chest of the bundle the player bought.
        /// </summary>
        [Fact]
        public void The_cell_mods_views_of_a_room_come_through_the_branded_chests_decoration()
        {
            // The room's infrastructure and the treasure chests module in BingoModules' order.
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Bingo.RoomModules.TreasureChests.TreasureChestsModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
            }))
            {
                Assert.IsType<BrandedCellModsViewFactory>(room.Scope.Resolve<ICellModsViewFactory>());
            }
        }
    }
}
