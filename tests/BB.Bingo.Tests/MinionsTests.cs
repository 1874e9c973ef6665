/*
 * Runs the minions module in a test room in three ways. The first bootstraps it by id and checks
 * which card view, mod, daub and daub applier strategies the room picks, and when its round
 * controller starts and stops. The second plays a server MINIONS_STEP, with each action confirmed;
 * the third turns notifications on and shows a release on a preview card. Each test loads the
 * module, connects the room, collects the city's minions data and bootstraps the module through
 * ModuleLifecycleController under a started Root. Server messages go in through
 * RoomServer.Deliver, and the messages the module sends are read from RoomServer.Sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.Minions;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PowerUps.Models;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class MinionsTests
    {
        [Fact]
        public async Task The_minions_module_bootstrapped_by_its_id_runs_its_round_controller_from_the_purchase_to_the_summary()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                // The module's registrations come first; the two Defaults instances after it are
                // the only outside services this test supplies.
                new MinionsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the minions: the config files (none loads here) and the asset downloads.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                // DownloadAsync returns an already completed true task, so asset downloads succeed
                // at once.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var minions = room.Scope.Resolve<IMinionsInfoProvider>();
                // Asserting Collected makes the test fail here, not at bootstrap, if the minions
                // payload is refused.
                Assert.True(((IModuleCollector)minions).Collect(new CityModuleDto { minions = new MinionsDto { skinName = "yellow" } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(minions.Id, minions.Type)), null, null, room.Canvas);
                // Awaiting LoadAsync finishes the module's setup before the room's factories and
                // strategies are resolved below.
                await module.LoadAsync(CancellationToken.None);

                // The room's cards take the minions card view and mod strategy over the regular ones (their Default items).
                var priorities = room.Scope.Resolve<IBingoRoomPriorityService>();
                // The regular items are registered after the module has loaded, so the resolves
                // below have to choose between both sets.
                priorities.RegisterItemFor("BingoCardViewFactory", BingoCardViewFactoryPriority.Default);
                priorities.RegisterItemFor("ModApplyStrategyFactory", ModApplyStrategyFactoryPriority.Default);
                Assert.IsType<MinionsCardViewFactory>(room.Scope.Resolve<IBingoCardViewsFactory>());
                // The mod strategy factory is called with a fresh ReferenceRenderNode only to see
                // which strategy type it creates.
                Assert.IsAssignableFrom<IMinionsModApplyStrategy>(room.Scope.Resolve<IModApplyStrategyFactory>().Create(new ReferenceRenderNode(room.Game)));

                // A press in the minions room goes through the minions daub rules, and its cells take the minions dauber.
                Assert.IsType<MinionsDaubStrategy>(room.Scope.Resolve<IDaubStrategy[]>().OrderByDescending(s => s.Priority)
                    .First(s => s.IsStrategyApplicable(null, CellPressInitiator.NONE, PowerUpType.NONE)));
                // The applier strategies are only checked for containing the minions one, not for
                // which of them wins.
                Assert.Contains(room.Scope.Resolve<IDaubApplierStrategy[]>(), s => s is MinionsDaubApplierStrategy);

                // Room errors are gathered into a list so the test can count them after each
                // event.
                var errors = new List<BingoGameException>();
                events.Room.RoomError.Subscribe(errors.Add);

                // Cards bought: the round controller waits for the cards, which came before the server's card configs.
                events.Room.CardsBuying.Raise(1);
                // The empty card list reaches the round controller before any
                // MINIONS_PROGRESS_BAR_CONFIG has been delivered, and that order yields exactly
                // one room error.
                events.Room.BingoCardsLoaded.Raise(new IBingoCard[0]);
                Assert.Single(errors);

                // The summary ends the round controller: later cards are nobody's.
                events.Room.RoundSummary.Started.Raise();
                // A second empty card load after the summary adds no error, so the count stays at
                // one and the round controller no longer reacts.
                events.Room.BingoCardsLoaded.Raise(new IBingoCard[0]);
                Assert.Single(errors);
                // The module controller is removed before the scope is disposed.
                root.RemoveController(module);
            }
        }

        [Fact]
        public async Task In_a_round_each_card_takes_its_minions_and_plays_and_confirms_the_servers_steps()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new MinionsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // GetConfigOrDefaultAsync returns MinionsConfig.Default, so this round runs on the
                // default minions config.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.With(("GetConfigOrDefaultAsync", Task.FromResult(MinionsConfig.Default))));
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                // Resource requests are served by the Resources helper from RoundCardsTests, built
                // on the scope's Game.
                b.RegisterDelegate<BB.Features.Resources.ICreateResourceCommand>(c => new RoundCardsTests.Resources(c.Resolve<Monosyne.Game>()));
                // The game's connection and the room's session in its city, as the game and the city controller register them.
                b.RegisterInstance(Defaults<BB.Messaging.IMessageServiceLifecycle>.Create());
                // A real BingoSession for city 1, whose city lookup gives a Defaults ICityFacade
                // for any id.
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                // The connection is opened before the module loads; the server messages delivered
                // later come in through it.
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var minions = room.Scope.Resolve<IMinionsInfoProvider>();
                ((IModuleCollector)minions).Collect(new CityModuleDto { minions = new MinionsDto { skinName = "yellow" } });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                await room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(minions.Id, minions.Type)), null, null, room.Canvas).LoadAsync(CancellationToken.None);

                // The server's card configs, then the round's card: its controller puts the minions over the card's numbers.
                events.Room.CardsBuying.Raise(1);
                // One progress bar config, for card 7 with size 4 and at most 3 minions; its
                // cardId matches the card loaded next.
                server.Deliver("MINIONS_PROGRESS_BAR_CONFIG", new MinionsCardConfigsDto { maxMinions = 3, progressBarConfigs = new[] { new MinionsProgressBarConfigDto { cardId = 7, size = 4 } } });
                var overNumbers = new Monosyne.Scene.V3.ContainerNode(room.Game);
                // The card's view exposes overNumbers as its OverNumPlaceholder, the node whose
                // children are counted below.
                events.Room.BingoCardsLoaded.Raise(new[] { Defaults<IBingoCard>.With(("Id", 7), ("View", Defaults<ICardView>.With(("OverNumPlaceholder", overNumbers)))) });
                // Exactly one child is added for the one configured card.
                Assert.Single(overNumbers.Children);

                var died = new List<int>();
                // CreatureDie is subscribed before the step, so each die event's number is
                // recorded; the assert shows it is the card's id.
                room.Scope.Resolve<MinionsEventAggregator>().CreatureDie.Subscribe(died.Add);

                // A step with a die and a collect on this card (the same for another card, which this card leaves) is played and confirmed.
                server.Deliver("MINIONS_STEP", new MinionsStepDto { cards = new[] { 7, 8 }.Select(id => new MinionsCardActionsDto { cardId = id, cardActions = new[]
                {
                    new MinionsActionDataDto { type = MinionsActionType.Die, creatureIds = new[] { 1 } },
                    new MinionsActionDataDto { type = MinionsActionType.Collect, collectActions = new[] { new MinionsHandleCellActionDto { creatureId = 2, cellIndex = 12 } } },
                } }).ToArray() });
                // Only messages starting with MINIONS are compared, in order: one die confirm,
                // then one collect confirm, so card 8's copy of the actions sends nothing.
                Assert.Equal(new[] { "MINIONS_DIE_CONFIRM", "MINIONS_COLLECT_CONFIRM" }, server.Sent.Where(m => m.StartsWith("MINIONS")));
                // The die is told to the room's minions, where the card's controller counts its creatures.
                Assert.Equal(new[] { 7 }, died);
            }
        }

        [Fact]
        public async Task With_notifications_on_a_release_on_a_hidden_card_shows_on_its_preview_card_made_before_the_card_reached_the_minions()
        {
            var server = new RoomServer();
            // Declared outside the builder so the test can read which resource types were asked
            // for after the release.
            var resources = (RoundCardsTests.Resources)null;
            using (var room = new BingoScope(server, b =>
            {
                new MinionsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.With(("GetConfigOrDefaultAsync", Task.FromResult(MinionsConfig.Default))));
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                // The delegate makes the Resources once and returns the same one on every later
                // resolve, so every request lands in the one Asked list the test reads.
                b.RegisterDelegate<BB.Features.Resources.ICreateResourceCommand>(c => resources ?? (resources = new RoundCardsTests.Resources(c.Resolve<Monosyne.Game>())));
                b.RegisterInstance(Defaults<BB.Messaging.IMessageServiceLifecycle>.Create());
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var minions = room.Scope.Resolve<IMinionsInfoProvider>();
                ((IModuleCollector)minions).Collect(new CityModuleDto { minions = new MinionsDto { skinName = "yellow", isNotificationActive = true } });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                await room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(minions.Id, minions.Type)), null, null, room.Canvas).LoadAsync(CancellationToken.None);

                // The round's card is made and its preview card told before the card's loading reaches the minions' round.
                events.Room.CardsBuying.Raise(1);
                // The same config as the previous test: card 7, bar size 4, at most 3 minions.
                server.Deliver("MINIONS_PROGRESS_BAR_CONFIG", new MinionsCardConfigsDto { maxMinions = 3, progressBarConfigs = new[] { new MinionsProgressBarConfigDto { cardId = 7, size = 4 } } });
                // The preview card view is raised before BingoCardsLoaded, the order the test's
                // name describes.
                events.Room.PreviewCardsLoaded.Raise(new[] { Defaults<IMinionsPreviewCardView>.Create() });
                // Card 7 gets a fresh placeholder that this test does not inspect.
                events.Room.BingoCardsLoaded.Raise(new[] { Defaults<IBingoCard>.With(("Id", 7), ("View", Defaults<ICardView>.With(("OverNumPlaceholder", new Monosyne.Scene.V3.ContainerNode(room.Game))))) });

                // A creature released on the card, which is out of view, is shown on its preview card.
                server.Deliver("MINIONS_RELEASE", new MinionsReleaseDto { cardId = 7, creatureId = 1, barSize = 4, amount = 1 });
                // Asked lists the view types requested from the resource command; finding the
                // notification view type there shows the preview card asked for it.
                Assert.Contains(typeof(IMinionsPreviewCardNotificationView), resources.Asked);
            }
        }
    }
}
