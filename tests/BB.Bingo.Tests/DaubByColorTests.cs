/*
 * Checks a daub-by-color room: once the module is started and the server's creature config and the
 * round's cards arrive, its side-bar view is added to the top rank panel and removed again when
 * the module goes. It also checks that, ordered by priority, the first applicable daub strategy is
 * the module's own. The TopRanks class records what the module adds and removes, and every
 * resource request returns one side-bar view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.DaubByColor;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PowerUps.Models;
using Ioc;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class DaubByColorTests
    {
        [Fact]
        public async Task A_daub_by_color_room_puts_its_side_bar_on_the_rank_panel_and_a_press_goes_through_its_daub_rules()
        {
            // The server is kept so a creature-config message can be delivered after the module
            // loads.
            var server = new RoomServer();
            var topRanks = new TopRanks();
            var sideBar = Defaults<IDaubByColorRoundSideBarView>.Create();
            using (var room = new BingoScope(server, b =>
            {
                new DaubByColorModule().Load(b);
                // The rank panel the side bar joins, as the room's ranks register it, and the side bar's art.
                b.RegisterInstance<ITopRankAddingItemStrategy>(topRanks);
                b.RegisterInstance(Defaults<BB.Features.Resources.ICreateResourceCommand>.With(("ExecuteAsync", Task.FromResult(new Core.OperationResult<IDaubByColorRoundSideBarView>(sideBar)))));
            }))
            {
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var layout = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout");
                // "user_list" is registered with a NullRanksView type, then SetView installs a
                // rank view with its own Content node.
                layout.RegisterView<IRankView, BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views.NullRanksView>("user_list");
                layout.SetView(Defaults<IRankView>.With(("Content", new ContainerNode(room.Game))));
                var daubByColor = room.Scope.Resolve<IDaubByColorInfoProvider>();
                Assert.True(((IModuleCollector)daubByColor).Collect(new CityModuleDto
                    { daub_by_color = new DaubByColorDto { skinName = "default", settings = new DaubByColorSettingsDto() } }).Collected);

                // The room's module lifecycle bootstraps the module and starts it with its side bar.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(daubByColor.Id, daubByColor.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The server's creature config, then the round's cards: the side bar joins the top rank panel.
                server.Deliver(MessagesConstants.DaubByColorCreatureConfig, new DaubByColorCreatureConfigDto { creatureTypeId = 1, creatureId = 7, fillRate = 20 });
                room.Scope.Resolve<BingoEventAggregator>().Room.BingoCardsLoaded.Raise(new IBingoCard[0]);
                // Polls for up to 10 seconds, ticking the game 50 ms and yielding 5 ms each pass
                // until the side bar is added. If it never is, the indexing on the next line
                // throws.
                for (var started = DateTime.UtcNow; topRanks.Items.Count == 0 && DateTime.UtcNow - started < TimeSpan.FromSeconds(10); await Task.Delay(5))
                {
                    room.Game.Tick(TimeSpan.FromMilliseconds(50));
                }
                Assert.Same(sideBar, topRanks.Items[0].View);

                // The cards take the first applicable strategy by priority: the daub-by-color rules over the normal ones.
                Assert.IsType<DaubByColorDaubStrategy>(room.Scope.Resolve<IDaubStrategy[]>().OrderByDescending(s => s.Priority)
                    .First(s => s.IsStrategyApplicable(null, CellPressInitiator.NONE, PowerUpType.NONE)));
                root.RemoveController(module);
                // Removing the module must take its side bar off the rank panel.
                Assert.Empty(topRanks.Items);
            }
        }

        /// <summary>
        /// Records the rank-panel items the module adds and removes.
        /// </summary>
        private sealed class TopRanks : ITopRankAddingItemStrategy
        {
            public readonly List<RankPanelItemModel> Items = new List<RankPanelItemModel>();
            public void AddItemToLayout(RankPanelItemModel itemModel) => Items.Add(itemModel);
            /// <summary>
            /// List.Remove matches by the model's equality, so the module must remove the same item
            /// it added.
            /// </summary>
            public void RemoveItemFromLayout(RankPanelItemModel itemModel) => Items.Remove(itemModel);
        }
    }
}
