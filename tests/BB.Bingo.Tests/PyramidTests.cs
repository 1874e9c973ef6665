/*
 * Checks that the pyramid module, loaded into a bingo room scope and started by a module lifecycle
 * controller keyed by the pyramid's id and type, adds the stone value of daubed pyramid cells to
 * its round bar only while the round runs. The room gets the module's own registrations plus
 * session, download, promo badge and bar view services. A rank view is put into the room layout
 * for the bar to join, and city module data turns the pyramid on at 3 of 10. Room events are then
 * raised in order: round starting, Running state, daub, round summary, daub. The bar value is read
 * from the info provider's round model after each daub.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomModules.Pyramid;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.Pyramid.FeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.BingoGame;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Resources;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class PyramidTests
    {
        [Fact]
        public async Task The_pyramid_module_bootstrapped_by_its_id_fills_its_round_bar_from_the_daubs_of_pyramid_cells_while_the_round_runs()
        {
            // The session is registered as an instance so the test can later set its round state
            // to Running. Its city lookup gives a default facade for any id.
            var session = new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession());
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new PyramidModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the pyramid: the asset downloads, the room's session,
                // the bar's promo timer and its scene (not part of the game's code).
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(session);
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round.IRoundPromoBadgeViewPresenter>.Create());
                // Creating the bar's resource always succeeds with a default bar view, so loading
                // the module does not wait on downloaded art.
                b.RegisterInstance(Defaults<ICreateResourceCommand>.With(("ExecuteAsync", Task.FromResult(new OperationResult<IPyramidFeatureBarView>(Defaults<IPyramidFeatureBarView>.Create())))));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                // The rank panel the bar joins at the top.
                var layout = (IBingoRoomLayoutView)room.Scope.ResolveKeyed(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                layout.RegisterView<IRankView, BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views.NullRanksView>("user_list");
                // The rank view reports success both for adding to and for removing from the top
                // layout, so the bar can attach and detach. Its content is a node of the room's
                // game.
                layout.SetView(Defaults<IRankView>.With(("TryAddToTopLayotuItem", true), ("TryRemoveItemFromTopLayout", true), ("Content", new ContainerNode(room.Game))));

                // The city modules turn the pyramid on: 3 of a 10-stone bar.
                var pyramid = room.Scope.Resolve<IPyramidInfoProvider>();
                // The assert guards the precondition that the pyramid data was taken. The starting
                // bar has size 10 and progress 3, which the later daub adds to.
                Assert.True(((IModuleCollector)pyramid).Collect(new CityModuleDto { pyramid = new PyramidDto { skinName = "giza", progressBarCurrent = new PyramidProgressBarDto { size = 10, progress = 3 } } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(pyramid.Id, pyramid.Type)), null, null, room.Canvas);
                // Loading must finish before any round event is raised, so the bar is in place to
                // receive them.
                await module.LoadAsync(CancellationToken.None);

                // The round runs and its bar is up: a daubed cell whose super pyramid stone was worth 4 fills the bar to 7.
                events.Room.UserRoundStarting.Raise();
                session.Round.State = BingoRoundState.Running;
                events.Room.ValidDaubProcessed.Raise(Cell(new CellModModel(BingoModifiers.PyramidSuper, 12, "4")));
                // 3 from the city data plus the super pyramid mod's value "4" gives 7.
                Assert.Equal(7, pyramid.RoundModel.RoundBar.ProgressBarValue);

                // Past the round's summary the bar is down: later daubs are nobody's.
                events.Room.RoundSummary.Started.Raise();
                // The second daub is on another cell index with the same value. Had it counted,
                // the bar would read 11.
                events.Room.ValidDaubProcessed.Raise(Cell(new CellModModel(BingoModifiers.PyramidSuper, 13, "4")));
                Assert.Equal(7, pyramid.RoundModel.RoundBar.ProgressBarValue);
                root.RemoveController(module);
                // Removing the module controller must tear it down without the room recording any
                // error code.
                Assert.Empty(room.Errors.Codes);
            }
        }

        /// <summary>
        /// Builds a cell carrying only the given mod, with WithCollectedMode answered true.
        /// </summary>
        private static ICardCell Cell(CellModModel mod) => Defaults<ICardCell>.With(("Mods", new List<CellModModel> { mod }), ("WithCollectedMode", true));
    }
}
