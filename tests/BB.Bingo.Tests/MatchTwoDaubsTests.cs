using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomModules.MatchTwoDaubs;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class MatchTwoDaubsTests
    {
        /// <summary>
        /// A daub matches the clock tower's two daubers and its announcer plays; the round's summary starts before the
        /// announcer has ended. The announcer then ends without an error. (On one thread, as the game runs its frames: an
        /// error in the module's async void handlers comes back to the test.)
        /// </summary>
        [Fact]
        public void The_round_summary_starting_while_the_match_announcer_plays_leaves_the_room_without_an_error()
            => Nito.AsyncEx.AsyncContext.Run(RoundSummaryStartsWhileTheAnnouncerPlaysAsync);

        private static async Task RoundSummaryStartsWhileTheAnnouncerPlaysAsync()
        {
            var announcer = new TaskCompletionSource<bool>();
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new MatchTwoDaubsModule().Load(b);
                // The game's services kept outside the clock tower: the asset downloads and the mods' sounds.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<IFeatureModsSoundPlayerProvider>.Create());
            }))
            {
                var info = room.Scope.Resolve<IMatchTwoDaubsInfoProvider>();
                Assert.True(((IModuleCollector)info).Collect(new CityModuleDto { clock_tower = new MatchTwoDaubsDto { dauber1 = "red.png", dauber2 = "blue.png", gfx = "clock.png" } }).Collected);
                // The announcer's view (its scene is not part of the game's code) plays until the test ends it.
                room.Bootstrap(info.Id, b => b.RegisterInstance(Defaults<IShowAnnouncerCommand>.With(("ExecuteAsync", (Task)announcer.Task))));

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<MatchTwoDaubsModuleController>(root);
                var events = room.Scope.Resolve<BingoEventAggregator>();
                events.Room.BingoCardsLoaded.Raise(new[] { Defaults<IBingoCard>.With(("Id", 7), ("IsActive", true), ("View", Defaults<ICardView>.Create())) });

                // A cell with both daubers: the second matches the first and the announcer plays.
                events.Room.ValidDaub.Raise(Defaults<ICardCell>.With(("Mods", new List<CellModModel>
                {
                    new CellModModel(BingoModifiers.MatchTwoDaubsFirst, 3), new CellModModel(BingoModifiers.MatchTwoDaubsSecond, 3)
                })));
                events.Room.RoundSummary.Started.Raise();
                announcer.SetResult(true);
                await Task.Yield();

                root.RemoveController(module);
                Assert.Empty(room.Errors.Codes);
            }
        }
    }
}
