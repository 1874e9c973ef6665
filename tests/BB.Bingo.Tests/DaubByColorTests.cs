using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.DaubByColor;
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PowerUps.Models;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class DaubByColorTests
    {
        [Fact]
        public async Task A_press_in_a_daub_by_color_room_goes_through_the_daub_by_color_daub_rules()
        {
            using (var room = new BingoScope(new RoomServer(), b => new DaubByColorModule().Load(b)))
            {
                var daubByColor = room.Scope.Resolve<IDaubByColorInfoProvider>();
                Assert.True(((IModuleCollector)daubByColor).Collect(new CityModuleDto
                    { daub_by_color = new DaubByColorDto { skinName = "default", settings = new DaubByColorSettingsDto() } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                // The room is not started: the module's side bar would start with it and needs the ranks' layout and an
                // IDaubByColorAnimator, which nothing implements yet.
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(daubByColor.Id, daubByColor.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The cards take the first applicable strategy by priority: the daub-by-color rules over the normal ones.
                Assert.IsType<DaubByColorDaubStrategy>(room.Scope.Resolve<IDaubStrategy[]>().OrderByDescending(s => s.Priority)
                    .First(s => s.IsStrategyApplicable(null, CellPressInitiator.NONE, PowerUpType.NONE)));
                root.RemoveController(module);
            }
        }
    }
}
