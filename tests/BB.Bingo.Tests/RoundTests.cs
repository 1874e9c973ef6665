using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Composition;
using BB.Bingo.Room.Round;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BingoCards;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.FakeDaub;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.BingoGame;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FreezeMonitor;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Messaging;
using ContentSystem.Scenes;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Nodes;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Bingo.Tests
{
    public class RoundTests
    {
        [Fact]
        public async Task Balls_the_server_calls_are_pushed_and_a_daub_counts_only_on_a_called_number()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var balls = room.Scope.Resolve<IBingoBallService>();
                balls.Start();

                // The room update of a running round with 5 and 17 in the rack, 10 s after its start:
                // both balls are due at once.
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel
                {
                    BALL_RACK = "5,17", delta_start = 10000, RAMP_TIME = 5, GAME_STATUS = BingoRoundState.Running
                });
                for (var i = 0; i < 5; i++)
                {
                    await Task.Delay(5);
                    room.Pulse.Pulsate(50f);
                }

                Assert.Equal(new[] { 5, 17 }, balls.PushedBallsByNumbers.Keys.OrderBy(n => n));

                // Two cells of a card, 5 (called) and 33 (not called), each run by its cell
                // controller as the card controller runs them.
                // The cards module puts its default card services on top when the room starts it.
                room.Scope.Resolve<BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService>().RegisterItemFor("ModApplyStrategyFactory", BB.Bingo.Room.Common.PriorityService.PrioritySets.ModApplyStrategyFactoryPriority.Default);
                var factory = room.Scope.Resolve<ICardCellFactory>();
                var view5 = new CellView(room.Game);
                var view33 = new CellView(room.Game);
                var cell5 = factory.Create(new CardCellModel("round-1", 1, 0, 5, false), view5);
                var cell33 = factory.Create(new CardCellModel("round-1", 1, 1, 33, false), view33);
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var create = room.Scope.Resolve<ICreateControllerCommand>();
                create.CreateAndAddController<CardCellController, ICardCell>(root, cell5);
                create.CreateAndAddController<CardCellController, ICardCell>(root, cell33);
                cell5.Activate();
                cell33.Activate();
                var valid = new List<int>();
                events.Room.ValidDaub.Subscribe(c => valid.Add(c.Number));

                view5.Click();
                view33.Click();

                Assert.True(cell5.IsDaubed && cell5.IsValidDaubed);
                // The uncalled number takes the daub mark but not as a valid daub.
                Assert.True(cell33.IsDaubed);
                Assert.False(cell33.IsValidDaubed);
                Assert.Equal(new[] { 5 }, valid);
            }
        }

        /// <summary>
        /// The room's animation queue (the round's players board and winners, the header table, the pirate's barrels):
        /// an animation that fails frees the queue, so the next one queued still runs.
        /// </summary>
        [Fact]
        public async Task An_animation_that_fails_in_the_rooms_queue_lets_the_next_one_run()
        {
            var queue = new BB.Bingo.Common.Utils.ActionsExecutionQueue(CancellationToken.None);
            await Assert.ThrowsAsync<InvalidOperationException>(() => queue.EnqueueAndExecuteAsync(() => throw new InvalidOperationException()));

            var ran = false;
            await queue.EnqueueAndExecuteAsync(() => { ran = true; return Task.CompletedTask; });

            Assert.True(ran);
        }

        [Fact]
        public async Task A_balls_update_before_any_ball_is_drawn_syncs_the_round_time_with_the_server()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server))
            {
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var balls = room.Scope.Resolve<IBingoBallService>();
                balls.Start();

                // The server's balls update 3 s into the round, before any ball is drawn: its cache is empty.
                server.Deliver(MessagesConstants.GameBallUpdate, new BingoBallsDataModel { cache = "", delta_start = 3000, server_time = 3000 });

                Assert.Empty(balls.PushedBallsByNumbers);
                Assert.Equal(3000, balls.TimeFromStartMs);
            }
        }

        [Fact]
        public void The_stats_panel_opened_while_a_round_runs_shows_the_players_and_cards_counted_so_far()
        {
            using (var room = new BingoScope(new RoomServer()))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var session = new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.With(("City",
                    new BB.Features.City.Models.CityModel { MergedCityInfo = BB.Features.City.Models.MergedCityInfo.Empty })), new BB.Features.Communication.GameSession());
                session.Round.State = BingoRoundState.InProgress;
                events.Room.BingoRoundStatistic.PlayersCountChanged.Raise(120);
                events.Room.BingoRoundStatistic.CardsCountChanged.Raise(300);

                var scene = room.BlankScene("stats");
                var stats = new BB.Bingo.RoomBasis.Stats.StatsTable.StatsTableController(Defaults<IBingoRoomLayoutView>.Create(), events, session,
                    Defaults<BB.Bingo.Room.Common.Sounds.IBingoRoomSoundsPlayer>.Create(),
                    Defaults<BB.Bingo.RoomBasis.Stats.Common.IStatsViewsFactory>.With(("CreateStatsView", new BB.Bingo.RoomBasis.Stats.StatsTable.Views.StatsView(scene, null))),
                    Defaults<BB.Bingo.RoomBasis.Stats.Common.IStatsInfoProvider>.With(("InfoModel", new BB.Bingo.RoomBasis.Stats.Common.Models.StatsInfoModel(10, 3))));
                stats.Initialize();
                stats.Start();

                string Text(string id) => BB.MonosyneExt.NodeExtensions.GetText(scene.FindById<AbstractTextRendererNode>(id));
                Assert.Equal(("120", "300"), (Text("txt_players_num"), Text("txt_cards_num")));
            }
        }
    }

    public class RoundCardsTests
    {
        /// <summary>
        /// The player's round starts with the cards the server sends for it (GAME_CARDS): the round module takes the
        /// round, the player can play it, and the room's cards module builds the cards with the room's card views:
        /// the regular (75-ball) card's, or the 90-ball card's in a room whose modules carry bingo_90, whose card
        /// controllers then play the 90-ball card's bingo animations.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task The_round_starts_with_the_cards_the_server_sends_for_the_players_purchase(bool ninetyBall)
        {
            var server = new RoomServer();
            var game = new TestGame();
            var resources = new Resources(game);
            // The room's session in its city; the pre-game rack's and the 90-ball game's modules as BingoModules
            // composes them after the cards'; the views the cards ask for.
            using (var room = new BingoScope(server, b =>
            {
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>())).InstancePerLifetimeScope();
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                new BB.Bingo.RoomBasis.Bingo90.Bingo90Module(Defaults<IDeviceInfo>.Create()).Load(b);
                b.RegisterInstance<BB.Features.Resources.ICreateResourceCommand>(resources);
                b.RegisterInstance(Defaults<ContentSystem.IContentProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<EventStream.IEventStream>.Create());
                b.RegisterInstance(new BB.Assets.ScreenSettings(new DisplayMode(1920, 1080), 1080));
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var session = room.Scope.Resolve<BB.Bingo.Common.Session.IBingoSession>();
                var cards = new List<int>();
                events.Room.BingoCardsConfigReceived.Subscribe(config => cards.AddRange(config.Select(c => c.cardId)));
                var built = new List<BB.Bingo.RoomBasis.BingoCards.Card.IBingoCard>();
                events.Room.BingoCardsLoaded.Subscribe(built.AddRange);
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // The room's modules from the city's answer, each opened by its id as the room's module lifecycle does.
                var modules = room.Scope.Resolve<BB.Bingo.Room.Modules.Common.IModulesCollector>().Collect(Newtonsoft.Json.JsonConvert.DeserializeObject<BB.Features.Communication.Authentication.Dto.CityModuleDto>(
                    "{\"game_options\":{\"bingoCards\":{\"isActive\":true}}" + (ninetyBall ? ",\"bingo_90\":{\"skinName\":\"bingo_90\"}" : "") + "}"));
                foreach (var id in modules.Select(m => m.Id))
                {
                    var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                        root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters(id), null, null, room.Canvas);
                    await module.LoadAsync(CancellationToken.None);
                }

                // The player buys the round's cards in the pre-game rack (its purchase raises CardsBuying).
                events.Room.CardsBuying.Raise(2);
                server.Deliver(MessagesConstants.GameUserGranted, new BingoUserGrantedDataModel { round_purchase_id = "p-1" });
                server.Deliver(MessagesConstants.GameCards, new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoRoundDataModel
                {
                    round_id = "round-1", round_purchase_id = "p-1", numCards = 2,
                    cards = new[] { 7, 8 }.Select(id => new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoCardDataModel { cardId = id, squareData = new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoCellDataModel[0] }).ToArray(),
                });

                // The cards take their silent mods on a background thread, then the layout puts them in the room's cards
                // placeholder.
                var placeholder = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout").GetNode<ContainerNode>("card_layout");
                var started = DateTime.UtcNow;
                while ((built.Count == 0 || placeholder.Children.Count == 0) && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                    await Task.Delay(5);
                Assert.Empty(room.Errors.Codes);
                Assert.Equal(BingoUserState.Available, session.Round.UserState);
                Assert.Equal("round-1", session.Round.Id);
                Assert.Equal(new[] { 7, 8 }, cards);
                // The cards are built, each with the room's kind of card view.
                Assert.Equal(new[] { 7, 8 }, built.Select(c => c.Id));
                Assert.All(built, c => Assert.Equal(ninetyBall, c.View is BB.Bingo.RoomBasis.Bingo90.Card.Views.IBingo90CardView));
                Assert.NotEmpty(placeholder.Children);

                // A bad bingo on a card: a 90-ball room's card controllers play the 90-ball card's animation.
                server.Deliver(MessagesConstants.GameBadBingo, new BingoCallResultDataModel { cardId = 7 });
                started = DateTime.UtcNow;
                while (ninetyBall && !resources.Asked.Contains(typeof(BB.Bingo.RoomBasis.Bingo90.Card.Views.IBingo90BadBingoAnimationView)) && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                    await Task.Delay(5);
                Assert.Equal(ninetyBall, resources.Asked.Contains(typeof(BB.Bingo.RoomBasis.Bingo90.Card.Views.IBingo90BadBingoAnimationView)));
            }
        }

        /// <summary>
        /// Cards bought for the next round are put in play during its count-down, one every 200 ms of the room's
        /// frames; they stay in play through a repeated count-down update and the running round, and go out of play
        /// when the round is finished.
        /// </summary>
        [Fact]
        public async Task Cards_put_in_play_during_the_count_down_stay_in_play_until_the_round_is_finished()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                // The room's session in its city; the views the cards ask for and the player's counters.
                b.RegisterDelegate<BB.Bingo.Common.Session.IBingoSession>(c => new BB.Bingo.Common.Session.BingoSession(
                    new RoomModel { CityId = 1 }, c.Resolve<Func<int, BB.Features.City.ICityFacade>>(), c.Resolve<BB.Features.Communication.GameSession>())).InstancePerLifetimeScope();
                new BB.Bingo.RoomBasis.Bff.BffModule().Load(b);
                b.RegisterInstance<BB.Features.Resources.ICreateResourceCommand>(new Resources(new TestGame()));
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.IUserInfoEventDispatcher>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.ICollectionItemViewFactory>.Create());
                b.RegisterInstance(Defaults<ContentSystem.IContentProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<EventStream.IEventStream>.Create());
                b.RegisterInstance(new BB.Assets.ScreenSettings(new DisplayMode(1920, 1080), 1080));
            }))
            {
                // The room's layout is on screen, so its frames run with the game's.
                var layout = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout");
                room.Game.Initialize();
                room.Game.AddComponent(layout.Content);
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var activated = new List<IBingoCard>();
                events.Room.RoundCardsActivated.Subscribe(activated.AddRange);
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var modules = room.Scope.Resolve<BB.Bingo.Room.Modules.Common.IModulesCollector>().Collect(Newtonsoft.Json.JsonConvert.DeserializeObject<BB.Features.Communication.Authentication.Dto.CityModuleDto>(
                    "{\"game_options\":{\"bingoCards\":{\"isActive\":true}}}"));
                foreach (var id in modules.Select(m => m.Id))
                {
                    await room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                        root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters(id), null, null, room.Canvas).LoadAsync(CancellationToken.None);
                }

                // The player enters during the count-down and buys two cards.
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel { GAME_STATUS = BingoRoundState.COUNTDOWN });
                events.Room.CardsBuying.Raise(2);
                server.Deliver(MessagesConstants.GameUserGranted, new BingoUserGrantedDataModel { round_purchase_id = "p-1" });
                server.Deliver(MessagesConstants.GameCards, new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoRoundDataModel
                {
                    round_id = "round-1", round_purchase_id = "p-1", numCards = 2,
                    cards = new[] { 7, 8 }.Select(id => new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoCardDataModel { cardId = id, squareData = new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoCellDataModel[0] }).ToArray(),
                });
                // The layout shows the cards, then puts them in play over the room's next frames.
                await BingoScope.Until(() => layout.GetNode<ContainerNode>("card_layout").Children.Count > 0, () => { });
                await BingoScope.Until(() => activated.Count == 2, () => room.Game.Tick(TimeSpan.FromMilliseconds(50)));

                // A frame later the count-down's room update repeats its state, then the round runs.
                await Task.Delay(5);
                room.Game.Tick(TimeSpan.FromMilliseconds(50));
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel { GAME_STATUS = BingoRoundState.COUNTDOWN });
                server.Deliver(MessagesConstants.RoundStateChange, new BingoRoundStateDataModel { previousName = BingoRoundState.COUNTDOWN, name = BingoRoundState.Running });
                Assert.All(activated, c => Assert.True(c.IsActive));

                server.Deliver(MessagesConstants.RoundStateChange, new BingoRoundStateDataModel { previousName = BingoRoundState.Running, name = BingoRoundState.Finished });
                Assert.All(activated, c => Assert.False(c.IsActive));
                Assert.Empty(room.Errors.Codes);
            }
        }

        /// <summary>
        /// The game's resources (the scenes are not part of the game's code): a blank view of the asked type, with its
        /// content node and the holder a card puts its background in.
        /// </summary>
        internal sealed class Resources : BB.Features.Resources.ICreateResourceCommand
        {
            private readonly Game _game;
            public readonly System.Collections.Concurrent.ConcurrentBag<Type> Asked = new System.Collections.Concurrent.ConcurrentBag<Type>();
            public Resources(Game game) => _game = game;
            private Task<Core.OperationResult<T>> None<T>()
            {
                Asked.Add(typeof(T));
                return Task.FromResult(new Core.OperationResult<T>((T) (typeof(T).IsInterface
                    ? typeof(Defaults<>).MakeGenericType(typeof(T)).GetMethod("With").Invoke(null, new object[] { new[] { ("Content", (object) new ContainerNode(_game)), ("CardBackgroundHolder", new ContainerNode(_game)) } })
                    : new BB.Features.Resources.Remote.RemoteResourceContentView(new ContainerNode(_game), null))));
            }
            public Task<Core.OperationResult<T>> ExecuteAsync<T>(BB.Features.Resources.Remote.Models.DownloadSettings settings, CancellationToken token) where T : IContentView => None<T>();
            public Task<Core.OperationResult<T>> ExecuteAsync<T>(BB.Features.Resources.Remote.Models.DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => None<T>();
            public Task<Core.OperationResult<T>> ExecuteAsync<T>(string path, BB.Features.Resources.Remote.Models.DownloadSettings settings, CancellationToken token) where T : IContentView => None<T>();
            public Task<Core.OperationResult<T>> ExecuteAsync<T>(string path, BB.Features.Resources.Remote.Models.DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => None<T>();
            public Task<Core.OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, BB.Features.Resources.Remote.Models.DownloadSettings settings, CancellationToken token) where T : IContentView => None<T>();
            public Task<Core.OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, BB.Features.Resources.Remote.Models.DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => None<T>();
        }
    }

    public class RoundStateTests
    {
        [Fact]
        public async Task The_round_module_starts_and_the_server_drives_the_round_from_count_down_to_completed()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var session = room.Scope.Resolve<BB.Bingo.Common.Session.IBingoSession>();
                var roomErrors = new List<int>();
                events.Room.RoomError.Subscribe(e => roomErrors.Add(e.ErrorCode));
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);

                // The room's module lifecycle opens the round module by its id, as it does for every module.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters("bingo_round"), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                Assert.Equal(BingoUserState.Initial, session.Round.UserState);

                server.Deliver(MessagesConstants.GameUserGranted, new BingoUserGrantedDataModel { round_purchase_id = "p-1" });
                Assert.Equal(BingoUserState.WaitToStart, session.Round.UserState);
                Assert.Equal(BingoUserState.WaitToStart, room.Scope.Resolve<IBingoGameStateManager>().GetCurrentUserState());

                // Entered during the pre-round count-down, then the server's state changes.
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel { GAME_STATUS = BingoRoundState.COUNTDOWN });
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel { GAME_STATUS = BingoRoundState.COUNTDOWN });
                Assert.Equal(BingoRoundState.COUNTDOWN, session.Round.State);
                var states = new List<BingoRoundState>();
                events.Room.RoundStateChanged.Subscribe(states.Add);
                foreach (var (previous, next) in new[] { (BingoRoundState.COUNTDOWN, BingoRoundState.Running), (BingoRoundState.Running, BingoRoundState.Finished), (BingoRoundState.Finished, BingoRoundState.Completed) })
                {
                    server.Deliver(MessagesConstants.RoundStateChange, new BingoRoundStateDataModel { previousName = previous, name = next });
                }

                Assert.Equal(new[] { BingoRoundState.Running, BingoRoundState.Finished, BingoRoundState.Completed }, states);
                Assert.Equal(BingoRoundState.Completed, session.Round.State);
                // No transition was refused (30025, 30026) and client and server agreed on each previous state (30031).
                Assert.Empty(room.Errors.Codes);
                Assert.Empty(roomErrors);

                // A round can't go back to its count-down while running: it is reported, then forced (soft mode).
                server.Deliver(MessagesConstants.RoundStateChange, new BingoRoundStateDataModel { previousName = BingoRoundState.Completed, name = BingoRoundState.Running });
                server.Deliver(MessagesConstants.RoundStateChange, new BingoRoundStateDataModel { previousName = BingoRoundState.Running, name = BingoRoundState.COUNTDOWN });
                Assert.Equal(new[] { 30025, 30025 }, room.Errors.Codes);
                Assert.Equal(BingoRoundState.COUNTDOWN, session.Round.State);
            }
        }
    }

    internal class Root : ControllerBase
    {
        protected override void OnInitialize() { }
        protected override void OnStart() { }
        protected override void OnStop() { }
        protected override void OnDispose() { }
    }

    /// <summary>
    /// The "Bingo" scope as the bingo game opens it, with the room, round, infrastructure, cards
    /// and fake daub modules of BingoModules loaded, over the game's services and the room server's messages.
    /// </summary>
    internal sealed class BingoScope : IDisposable
    {
        public readonly IContainer Root = new AutofacContainer();
        public readonly IContainer Scope;
        public readonly TestGame Game = new TestGame();
        public readonly FramePulse Pulse = new FramePulse();
        public readonly ContainerNode Canvas;
        public readonly Errors Errors = new Errors();

        /// <summary>
        /// A thread environment like the engine's, which the game registers under its thread names (BB.Environment.Threads), whose
        /// posted work runs on the thread pool: the test runner's own context has as many threads as the machine has cores, and
        /// the tests running beside may hold them all for seconds.
        /// </summary>
        public static Monosyne.Threading.IThreadEnvironment PoolThread()
        {
            var runner = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Threading.SynchronizationContext());
            try { return new Monosyne.Threading.CurrentThreadEnvironment(); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(runner); }
        }

        /// <summary>
        /// A scene as the engine stand-in's content loader gives it (the scenes are not part of the game's code): a blank
        /// node that answers the view's lookups with blank nodes.
        /// </summary>
        public ContainerNode BlankScene(string name) => new Monosyne.Content.ContentManager(Game, null).Load<ContainerNode>(name);

        /// <summary>
        /// Waits (up to 10 s) until the condition holds, ticking the scene's frames in between: the room's work runs in
        /// continuations on the test's context and in the engine's frames.
        /// </summary>
        public static async Task Until(Func<bool> done, Action tick)
        {
            var started = DateTime.UtcNow;
            while (!done() && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
            {
                await Task.Delay(5);
                tick();
            }

            Assert.True(done());
        }

        /// <summary>
        /// A room module's bootstrap registrations (the modules of its IModuleBootstrapper) join the scope, as the room's
        /// module lifecycle adds them on opening the module; the test's own registrations follow.
        /// </summary>
        public void Bootstrap(string moduleId, Action<ContainerBuilder> more = null) => Scope.Update(b =>
        {
            foreach (var module in Scope.Resolve<IEnumerable<BB.Bingo.Room.Modules.Common.IModuleBootstrapper>>()
                .Where(m => m.IsApplicableFor(moduleId)).SelectMany(m => m.Modules).ToList())
                module.Load(b);
            more?.Invoke(b);
        });

        public BingoScope(RoomServer server, Action<ContainerBuilder> more = null)
        {
            Canvas = new ContainerNode(Game);
            Root.CreateBuilder().Build();
            Scope = Root.OpenScope("Bingo", b =>
            {
                new BingoRoomModule().Load(b);
                new BingoRoundModule().Load(b);
                new BB.Bingo.Composition.InfrastructureModule().Load(b);
                new BingoCardsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                new FakeDaubModule().Load(b);

                b.RegisterInstance<Game>(Game);
                b.RegisterInstance<IErrorHandler>(Errors);
                b.RegisterInstance<IFramePulse>(Pulse).Keyed("FramePulse");
                b.Register<IControllerFactory, ControllerFactory>();
                b.Register<ICreateControllerCommand, CreateControllerCommand>();
                b.RegisterInstance(Defaults<IOverlayFactory>.Create());
                b.RegisterInstance<IFreezeMonitorSettings>(new FreezeSettings());
                b.RegisterInstance<IFreezeMonitorFactory>(new FreezeMonitors());
                b.RegisterInstance<IMessagingService>(server);
                b.RegisterInstance<IBingoRoomNetworkConnector>(server);
                b.RegisterInstance<IBingoRoomLayoutView>(new Layout(Game)).Keyed("BingoRoomLayout");
                // As the game's infrastructure module registers them, with the signed-in player's session.
                b.Register<BB.Utils.IColorConverter, BB.Utils.ColorConverter>();
                var game = new BB.Features.Communication.GameSession { UserInventory = new BB.Features.User.Models.UserInventoryModel(), GameInfo = new BB.Features.Models.GameInfoModel() };
                b.RegisterInstance(game);
                // The room's session as the city controller registers it on entering a room (a
                // scope with more in it runs the city controller, which registers it itself).
                if (more == null)
                    b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), game));
                else
                    b.RegisterInstance<Func<int, BB.Features.City.ICityFacade>>(id => Defaults<BB.Features.City.ICityFacade>.With(("City", new BB.Features.City.Models.CityModel { Id = id, Name = "Test City" }),
                        ("TiersInfo", Defaults<BB.Features.City.Tiers.ITiersInfo>.With(("GetCurrentTier", Defaults<BB.Features.City.Tiers.ITier>.With(("GetCurrentCityLevel", new BB.Features.City.Models.CityLevelInfo())))))));
                // The game's remote config with nothing set: the room's state machines run soft.
                b.RegisterInstance(Defaults<global::DynamicConfig.IDynamicConfig>.Create());
                b.RegisterInstance(Defaults<BB.Ixtalor.IIxtalorSettins>.Create());
                // The player's bingo state, kept in the game's authenticated scope.
                b.RegisterInstance<IBingoGameStateManager>(new BingoGameStateManager(Defaults<BB.Features.Utils.ISceneHolder>.Create()));
                b.Register<BB.Features.CityFreeRounds.IFreeRoundsRepository, BB.Features.CityFreeRounds.FreeRoundsRepository>();
                // The game's resources: no sound or art is loaded on the engine stand-in.
                b.RegisterInstance(Defaults<BB.Features.Resources.ICreateResourceCommand>.Create());
                b.RegisterInstance<IUiFactory>(new Views(Game));
                b.RegisterInstance<BB.Features.Infra.IViewProvider<ICustomDauberView>>(new NoDaubers());
                more?.Invoke(b);
            });
        }

        public void Dispose()
        {
            Scope.Dispose();
            Root.Dispose();
        }
    }

    internal sealed class TestGame : Game
    {
        public TestGame() : base(null)
        {
            GameView = new PlatformGameView(new DisplayMode(1920, 1080));
        }
    }

    /// <summary>
    /// A stand-in for the game's services outside the room whose members all answer a blank: their
    /// type's default, a finished task, or a blank of the interface they return (a view the
    /// factory makes has no scene on the engine stand-in).
    /// </summary>
    public class Defaults<T> : System.Reflection.DispatchProxy where T : class
    {
        public static T Create() => Create<T, Defaults<T>>();

        /// <summary>The same blank stand-in with some members answering the given values (by member name).</summary>
        public static T With(params (string Member, object Value)[] values)
        {
            var proxy = Create<T, Defaults<T>>();
            ((Defaults<T>)(object)proxy)._values = values.ToDictionary(v => v.Member, v => v.Value);
            return proxy;
        }

        private Dictionary<string, object> _values;

        protected override object Invoke(System.Reflection.MethodInfo method, object[] args)
        {
            if (_values != null && _values.TryGetValue(method.Name.Replace("get_", ""), out var value)) return value;
            // An out value is a blank too (a lookup that finds nothing).
            foreach (var parameter in method.GetParameters().Where(p => p.IsOut))
            {
                args[parameter.Position] = Blank(parameter.ParameterType.GetElementType());
            }

            return Blank(method.ReturnType);
        }

        private static object Blank(Type type)
        {
            if (type == typeof(void) || type == typeof(string)) return null;
            if (type == typeof(Task)) return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, new[] { Blank(type.GetGenericArguments()[0]) });
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type.IsInterface) return Create(type, typeof(Defaults<>).MakeGenericType(type));
            // An operation's result with nothing in it.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Core.OperationResult<>) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>The game's error handler as the room sees it: it keeps the codes reported to it.</summary>
    internal sealed class Errors : IErrorHandler
    {
        public readonly List<int> Codes = new List<int>();
        public void Handle(ReportableError error) => Codes.Add(error.ErrorCode);
        public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
        public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token, string message) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
    }

    /// <summary>
    /// The game's view factory: the scenes are not part of the game's code, so the XP view the
    /// cards make is a blank node and any other view a blank stand-in.
    /// </summary>
    internal sealed class Views : IUiFactory
    {
        private readonly Game _game;
        public Views(Game game) => _game = game;
        public TView Create<TView>(bool initialize = true) where TView : IContentView
            => typeof(TView) == typeof(BB.Bingo.RoomBasis.BingoCards.Card.XpApplier.IXpView) ? (TView)(object)new XpView(_game)
                : typeof(TView) == typeof(BB.Bingo.City.Preloader.ICancelButtonView) ? (TView)(object)CancelButton()
                : Defaults<IUiFactory>.Create().Create<TView>(initialize);

        private BB.Bingo.City.Preloader.ICancelButtonView CancelButton()
        {
            var root = new ContainerNode(_game);
            root.AddChild(new ButtonNode(_game) { Id = "cancel_btn" });
            return new BB.Bingo.City.Preloader.CancelButtonView(root, null);
        }
        public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => Create<TView>(initialize);
        public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
        public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
    }

    internal sealed class XpView : ContentView, BB.Bingo.RoomBasis.BingoCards.Card.XpApplier.IXpView
    {
        public XpView(Game game) : base(new ContainerNode(game), null) { }
        public string ResourceTag => "xp";
        public Monosyne.Actions.Interval.AbstractIntervalAction Play(bool isDoubleXp, int xpCost) => null;
        public Monosyne.Actions.Interval.AbstractIntervalAction PlayParticles() => null;
    }

    /// <summary>The player's dauber art, downloaded content: none loads on the engine stand-in.</summary>
    internal sealed class NoDaubers : BB.Features.Infra.IViewProvider<ICustomDauberView>
    {
        public Task<Core.OperationResult<ICustomDauberView>> GetAsync(int id) => Task.FromResult(new Core.OperationResult<ICustomDauberView>());
        public void Dispose() { }
    }

    /// <summary>Freeze monitoring off, as the game's settings have it when not configured.</summary>
    internal sealed class FreezeSettings : IFreezeMonitorSettings
    {
        public bool Enabled => false;
        public bool RecreateTicker => false;
        public int IntervalMs => 1000;
        public int CreateCardsTimeoutMs => 1000;
        public int BingoBallGameTimerIntervalMs => 1000;
        public int RoundConfigReceiveTimeoutMs => 1000;
    }

    /// <summary>A freeze monitor that never detects a freeze.</summary>
    internal sealed class FreezeMonitors : IFreezeMonitorFactory, IFreezeMonitor
    {
        public event Action FreezeDetected = () => { };
        public IFreezeMonitor Create(FreezeMonitorParameters parameters) => this;
        public void RestartMonitoring() { }
        public void StopMonitoring() { }
        public IDisposable StartMonitoring() => this;
        public void Dispose() { }
    }

    /// <summary>
    /// The room server as the room's messaging shows it: it hands the messages a test delivers to
    /// the handlers subscribed to their type and keeps what the room sends.
    /// </summary>
    internal sealed class RoomServer : IMessagingService, IMessenger, IBingoRoomNetworkConnector
    {
        private readonly List<(string Type, Delegate Handler)> _handlers = new List<(string, Delegate)>();
        public readonly List<string> Sent = new List<string>();

        public void Deliver<T>(string type, T payload)
        {
            foreach (var handler in _handlers.Where(h => h.Type == type).Select(h => h.Handler).OfType<Action<Message<T>>>().ToArray())
            {
                handler(new Message<T>(type, payload));
            }
        }

        public event Action<MessagingDisconnectedEventArgs> Disconnected = a => { };
        public event Action<string, Exception> ProcessMessageError = (a, b) => { };
        public bool IsConnected { get; private set; }
        public IMessenger Messenger => this;
        public IMessageServiceLifecycle ServiceLifecycle => null;
        public MessagingState State => IsConnected ? MessagingState.Connected : MessagingState.Disconnected;
        public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<MessagingDisconnectResult> DisconnectAsync() => Task.FromResult<MessagingDisconnectResult>(null);
        public Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args) => Task.FromResult<MessagingDisconnectResult>(null);

        public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> asyncHandler, string messageType)
        {
            _handlers.Add((messageType, asyncHandler));
            return new SubscriptionToken<TPayload>(this, asyncHandler);
        }

        public void Unsubscribe<TPayload>(Action<Message<TPayload>> asyncHandler) => _handlers.RemoveAll(h => h.Handler.Equals(asyncHandler));
        public Task SendAsync(string command, MessagingServiceRequest request) { Sent.Add(command); return Task.CompletedTask; }
        public void Send(string command, MessagingServiceRequest request) => Sent.Add(command);

        /// <summary>The room the server puts the player in when the room's connection joins it.</summary>
        public RoomDataModel Room = new RoomDataModel();
        public RoomConnectionSettings Joined;

        public Task<BingoMessagingConnectResult> ConnectAsync(RoomConnectionSettings settings, CancellationToken token)
        {
            IsConnected = true;
            Joined = settings;
            return Task.FromResult(new BingoMessagingConnectResult(true, Room));
        }

        public Task<MessagingDisconnectResult> DisconnectAsync(CancellationToken cancellationToken) => DisconnectAsync();
    }

    /// <summary>The room layout (its scene is not part of the game's code) with no animation layers.</summary>
    internal sealed class Layout : BingoRoomLayoutViewBase
    {
        public Layout(Game game) : base(new ContainerNode(game), null)
        {
            RegisterNode(RoomLayoutIds.CardXpAnimationsCanvas, new ReferenceRenderNode(game));
            RegisterNode("mod_animations", new ReferenceRenderNode(game));
            RegisterNode("cancel_button", new ContainerNode(game));
            RegisterNode("user_list", new ContainerNode(game));
            RegisterNode("right_screen", new ContainerNode(game));
            RegisterNode("history_rack", new ContainerNode(game));
            RegisterNode("card_layout", new ContainerNode(game));
            RegisterNode("card_spasing_holder", new ContainerNode(game));
            RegisterNode("purchse_bundles_base_view", new ContainerNode(game));
            BackgroundSpriteExt = new SpriteNode(game);
        }

        public override SpriteNode BackgroundSpriteExt { get; }
        public override ContainerNode OverRoomPlaceholder => Content;
        public override ContainerNode OverRoomMidPlaceholder => Content;
        public override ContainerNode UnderRoomPlaceholder => Content;
    }

    /// <summary>A card cell as the player presses it (its scene is not part of the game's code).</summary>
    internal sealed class CellView : ICardCellView
    {
        private readonly ContainerNode _node;

        public CellView(Game game)
        {
            _node = new ContainerNode(game);
            FramePulse = new FramePulse();
        }

        public void Click() => Clicked();

        public event Action Clicked = () => { };
        public event Action<CardCellTextStyle> TextStyleChanged = s => { };
        public string Text;
        public bool Daubed;
        public Size DauberSize => new Size(10, 10);
        public RenderNodeColorInfo DaubCoverNode { get; set; }
        public RenderNodeColorInfo ModCoverNode { get; set; }
        public RenderNodeColorInfo StaticModCover { get; set; }
        public IFramePulse FramePulse { get; }
        public AbstractButtonNode Button => null;
        public bool Enabled { get; set; }
        // The cell is scrolled out of sight: no XP animation is played over it.
        public bool Visible => false;
        public Vector2D WorldPosition => default;
        public Vector2D Position => default;
        public Vector2D LayoutScale { get; set; }
        public void QueueVisibility(bool visible) { }
        public IControlComponentHolder GetFeatureModView() => null;
        public void SetText(string text) => Text = text;
        public void Alert(bool isDaubed) { }
        public void AlertOff() { }
        public void SetModIdle(IPlayableContentView view) { }
        public void SetStaticModIdle(IPlayableContentView view) { }
        public void SetDauber(ICustomDauberView view) { }
        public void QueueHideText() { }
        public void DeQueueHideText() { }
        public void QueueDaubText() { }
        public void DeQueueDaubText() { }
        public void ActivateDaub(bool isOccurred, bool isValidDaub) => Daubed = true;
        public void DeactivateDaub() => Daubed = false;
        public Task HighlightAsync(CancellationToken token) => Task.CompletedTask;
        public void ResetHighlight() { }
    }
}
