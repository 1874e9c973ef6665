/*
 * Drives the pvp feature through its composition modules, with stubbed servers and views. A fake
 * messaging service plays the duel server: it accepts a connection, records the commands sent and
 * pushes messages to whatever handlers subscribed for a message type, so the duel communication
 * service's messages can be followed onto the duel event bus. Three tests exercise the tutorial
 * module: its model's clock, its bootstrap registrations in the Duel scope, and its start handler
 * blocking the bingo button. The last test runs PvpController from the lobby request, through the
 * arena purchase and the duel command, to closing the popup, with each answer held in a task
 * source that the test completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.EventBus;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Pvp;
using BB.Features.Pvp.Commands;
using BB.Features.Pvp.Common;
using BB.Features.Pvp.Composition;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Controllers;
using BB.Features.Pvp.Core.Factories;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Duel.Commands;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Lobby;
using BB.Features.Pvp.Lobby.Factories;
using BB.Features.Pvp.Lobby.Views;
using BB.Features.Pvp.Logging;
using BB.Features.Pvp.Rules;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Rewards.Converters;
using BB.Features.User.Models;
using BB.Messaging;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class PvpDuelTests
    {
        /// <summary>The duel server as the messaging service shows it: it accepts the connection and pushes duel messages.</summary>
        private class DuelServer : IMessagingService, IMessenger
        {
            /// <summary>
            /// Subscriptions in the order they were made, each paired with its message type. Push
            /// looks handlers up here, and Unsubscribe removes by delegate equality, so a handler
            /// subscribed to two types is dropped from both.
            /// </summary>
            private readonly List<(string Type, Delegate Handler)> _subscriptions = new List<(string, Delegate)>();
            /// <summary>
            /// Command names passed to Send or SendAsync, in order; the request bodies are not
            /// kept.
            /// </summary>
            public readonly List<string> Sent = new List<string>();

            public event Action<MessagingDisconnectedEventArgs> Disconnected;
            public event Action<string, Exception> ProcessMessageError;
            /// <summary>
            /// Set by ConnectAsync and cleared by DisconnectAsync. State is derived from it, and
            /// the first test reads it to see that disconnecting reached the service.
            /// </summary>
            public bool IsConnected { get; private set; }
            public IMessenger Messenger => this;
            public IMessageServiceLifecycle ServiceLifecycle => null;
            public MessagingState State => IsConnected ? MessagingState.Connected : MessagingState.Disconnected;

            /// <summary>
            /// Succeeds synchronously and reports "duel-7", which the first test expects back as
            /// the connected game id.
            /// </summary>
            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default)
            {
                IsConnected = true;
                return Task.FromResult(MessagingConnectResult.Successful(1, "duel-7"));
            }

            /// <summary>
            /// The overload with extra parameters ignores them and connects the same way.
            /// </summary>
            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default)
                => ConnectAsync(gameType, accessToken, cancellationToken);

            public Task<MessagingDisconnectResult> DisconnectAsync()
            {
                IsConnected = false;
                return Task.FromResult(MessagingDisconnectResult.Successful());
            }

            public Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args) => DisconnectAsync();

            /// <summary>
            /// Records the handler against its message type and returns a token built over this
            /// service and the handler; nothing is delivered until Push is called.
            /// </summary>
            public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> asyncHandler, string messageType)
            {
                _subscriptions.Add((messageType, asyncHandler));
                return new SubscriptionToken<TPayload>(this, asyncHandler);
            }

            public void Unsubscribe<TPayload>(Action<Message<TPayload>> asyncHandler)
                => _subscriptions.RemoveAll(s => Equals(s.Handler, asyncHandler));

            /// <summary>
            /// Completes synchronously after recording, so a send shows in Sent as soon as the call
            /// returns.
            /// </summary>
            public Task SendAsync(string command, MessagingServiceRequest request)
            {
                Send(command, request);
                return Task.CompletedTask;
            }

            public void Send(string command, MessagingServiceRequest request) => Sent.Add(command);

            /// <summary>
            /// Delivers the payload synchronously to every handler subscribed for the type, in
            /// subscription order. The cast assumes the handler was subscribed with the same
            /// payload type; a different one throws InvalidCastException.
            /// </summary>
            public void Push<TPayload>(string messageType, TPayload payload)
            {
                // ToList takes a snapshot first, so a handler that subscribes or unsubscribes
                // during delivery doesn't break the enumeration.
                foreach (var subscription in _subscriptions.Where(s => s.Type == messageType).ToList())
                {
                    ((Action<Message<TPayload>>) subscription.Handler)(new Message<TPayload>(messageType, payload));
                }
            }
        }

        /// <summary>
        /// Builds a container from the duel composition module plus what the duel's communication
        /// needs: the fake server as the messaging service and a CurrentThreadEnvironment under the
        /// Threads.Game key. The caller owns the returned container and must dispose it.
        /// </summary>
        private static IContainer ComposeDuel(DuelServer server)
        {
            IContainer container = new AutofacContainer();
            var builder = container.CreateBuilder();
            new PvpDuelCompositionModule().Load(builder);
            // The duel's communication as the real-duel module registers it at bootstrap, over the
            // server's messaging service (its decorating resolver is left out here).
            builder.Register<IPvpDuelCommunicationService, PvpDuelCommunicationService>().InstancePerLifetimeScope();
            builder.Register<IPvpDuelNetworkConnector, IxtalorPvpDuelNetworkConnector>();
            builder.RegisterInstance<IMessagingService>(server);
            builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
            builder.Build();
            return container;
        }

        /// <summary>
        /// Polls every 5 ms until the condition holds or 5 seconds pass. It returns quietly on
        /// timeout, so a condition that never comes true is reported by the asserts that follow.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            var started = DateTime.UtcNow;
            while (!condition() && DateTime.UtcNow - started < TimeSpan.FromSeconds(5))
            {
                await Task.Delay(5);
            }
        }

        [Fact]
        public async Task Duel_messages_of_the_server_reach_the_duel_event_bus_subscribers_until_disconnect()
        {
            var server = new DuelServer();
            using (var container = ComposeDuel(server))
            {
                // The service is registered per lifetime scope, so resolving it from the root
                // container gives one shared instance for the whole test.
                var communication = container.Resolve<IPvpDuelCommunicationService>();
                var bus = container.Resolve<IPvpDuelEventBus>();
                var starts = new List<PvpDuelStartDto>();
                var finishes = new List<PvpDuelFinishDto>();
                var sent = 0;
                // The subscriptions are made before connecting, so the start pushed right after
                // the connection is seen.
                bus.SubscribeCallback<PvpDuelStartDto>(starts.Add);
                bus.SubscribeCallback<PvpDuelFinishDto>(finishes.Add);
                // Counts the sent-message events on the bus; the single Send below must raise
                // exactly one.
                bus.SubscribeCallback<PvpDuelMessageSentEvent>(_ => sent++);

                // ConnectAsync returns an operation result wrapping the connect result, whose data
                // carries the game id from the fake server's answer.
                var connected = await communication.ConnectAsync(CancellationToken.None);
                Assert.True(connected.IsCompleted);
                Assert.True(connected.Result.IsSuccessful);
                Assert.Equal("duel-7", connected.Result.Data.GameId);

                server.Push("ROUND_START", new PvpDuelStartDto { roundId = "round-1", roundStartCountdownSec = 3 });
                // Balls announced before anyone listens are kept by the duel's historical subject.
                server.Push("BALL_CHUNK_ANNOUNCED", new PvpBallsDto { numbers = new[] { 7, 42 } });
                communication.Send("BINGO_CALL");
                server.Push("ROUND_FINISH", new PvpDuelFinishDto { roundId = "round-1", roundFinishType = "BINGO" });
                var balls = new List<PvpBallsDto>();
                bus.SubscribeCallback<PvpBallsDto>(balls.Add);
                // The test waits for all three counts instead of asserting straight after the
                // pushes, so delivery onto the bus doesn't have to be synchronous.
                await WaitFor(() => finishes.Count == 1 && balls.Count == 1 && sent == 1);

                Assert.Equal("round-1", Assert.Single(starts).roundId);
                Assert.Equal("BINGO", Assert.Single(finishes).roundFinishType);
                Assert.Equal(new[] { 7, 42 }, Assert.Single(balls).numbers);
                // Only the explicit bingo call appears: connecting and the pushes put nothing into
                // Sent.
                Assert.Equal(new[] { "BINGO_CALL" }, server.Sent);
                Assert.Equal(1, sent);

                // After disconnecting, a pushed start must not reach the bus, whether the handler
                // is gone or simply no longer forwards.
                await communication.DisconnectAsync(CancellationToken.None);
                Assert.False(server.IsConnected);
                server.Push("ROUND_START", new PvpDuelStartDto { roundId = "round-2" });
                // The fixed 50 ms wait gives any late delivery a chance to show before the count
                // is checked.
                await Task.Delay(50);
                Assert.Single(starts);
            }
        }

        /// <summary>The tutorial's clock advances one ball interval per tick, so the duel ends once every ball has had its time.</summary>
        [Fact]
        public void The_tutorial_duel_ends_once_every_ball_has_had_its_call_interval()
        {
            // Three balls at 1000 ms each: two ticks cover 2000 of the 3000 ms, so the model is
            // not finished yet, and the third tick reaches the end.
            var config = new BB.Features.Pvp.Duel.Modules.Tutorial.Models.PvpTutorialConfig { BallsCount = 3, BallCallIntervalMs = 1000 };
            var model = BB.Features.Pvp.Duel.Modules.Tutorial.Models.PvpTutorialModel.Create(config, null);

            model.UpdateTime();
            model.UpdateTime();
            Assert.False(model.IsFinished);
            model.UpdateTime();
            Assert.True(model.IsFinished);
        }

        /// <summary>
        /// A tutorial duel: in the "Duel" scope PvpExecuteDuelCommand opens, the tutorial module's bootstrap registrations
        /// (as PvpModuleLifecycleController loads them) make its playback timer the duel's clock, which the tutorial pauses.
        /// </summary>
        [Fact]
        public void In_a_tutorial_duel_the_duels_clock_is_the_tutorials_playback_timer()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // The root container holds only the game thread environment and the game pulser,
                // each under its key; everything else comes from the Duel scope.
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
                builder.RegisterInstance(new AgeGateTests.TestGame().FramePulse).Keyed(Pulsers.GamePulser);
                builder.Build();
                // Each pvp module's Load registrations go into the scope as it is opened, and a
                // chosen module's bootstrap registrations are added to it later.
                var modules = new PvpModulesList();
                using (var duel = container.OpenScope(PvpConstants.DuelScope, b =>
                {
                    new PvpDuelCompositionModule().Load(b);
                    modules.Modules.ForEach(m => m.Load(b));
                }))
                {
                    // Update adds the tutorial's bootstrap registrations to the scope after it has
                    // been opened; null is given where the next test passes its tutorial info
                    // provider.
                    duel.Update(b => modules.Modules.Single(m => m.ModuleId == "PvpTutorialModule").LoadAtBootstrap(b, null));

                    // Both interfaces must resolve to one instance: the duel's timer is the
                    // playback timer the tutorial registered, not a separate clock.
                    Assert.Same(duel.Resolve<BB.Features.Pvp.Duel.Modules.Tutorial.IPvpPlaybackTimer>(), duel.Resolve<BB.Features.Pvp.Duel.Timer.IPvpTimer>());
                }
            }
        }

        /// <summary>The tutorial's first step blocks the duel's bingo button, which is clickable until then, so it can't be pressed before a pattern is valid.</summary>
        [Fact]
        public void The_tutorials_start_blocks_the_bingo_button_until_the_pattern_is_valid()
        {
            var game = new AgeGateTests.TestGame();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
                builder.RegisterInstance(game.FramePulse).Keyed(Pulsers.GamePulser);
                builder.Build();
                var modules = new PvpModulesList();
                // The bingo button's scene: its button and its states.
                var scene = new ContainerNode(game);
                // The ids bingo_btn and bingo_btn_states are the nodes the bingo button view is
                // expected to find in the scene registered in the scope.
                scene.AddChild(new Monosyne.Scene.V3.Widgets.ButtonNode(game) { Id = "bingo_btn" });
                scene.AddChild(new ControlNode(game) { Id = "bingo_btn_states" });
                using (var duel = container.OpenScope(PvpConstants.DuelScope, b =>
                {
                    new PvpDuelCompositionModule().Load(b);
                    modules.Modules.ForEach(m => m.Load(b));
                    b.RegisterInstance(scene);
                    // A stub content manager is registered so anything asking for one resolves
                    // without loading content.
                    b.RegisterInstance(Answers.Of<Monosyne.Content.IHierarchicContentManager>());
                }))
                using (var steps = new CancellationTokenSource())
                {
                    // A tutorial info provider with null dependencies and a default-config
                    // tutorial model; it goes to the tutorial module's bootstrap, so that module's
                    // registrations are built around it.
                    var tutorial = new BB.Features.Pvp.Duel.Modules.Tutorial.PvpTutorialInfoProvider(null, null)
                    {
                        Tutorial = BB.Features.Pvp.Duel.Modules.Tutorial.Models.PvpTutorialModel.Create(new BB.Features.Pvp.Duel.Modules.Tutorial.Models.PvpTutorialConfig(), null)
                    };
                    duel.Update(b =>
                    {
                        // The cards module supplies the bingo button view that the tutorial acts
                        // on.
                        modules.Modules.Single(m => m.ModuleId == "PvpCardsModule").LoadAtBootstrap(b, null);
                        modules.Modules.Single(m => m.ModuleId == "PvpTutorialModule").LoadAtBootstrap(b, tutorial);
                        // The start handler is registered directly, so the test can resolve it and
                        // call it without dispatching an event.
                        b.Register<BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers.PvpTutorialStartedEventHandler>();
                    });
                    // The tutorial view is set by hand, with a fade component over an empty node,
                    // so the view holder already has a view when the start handler runs.
                    duel.Resolve<BB.Features.Pvp.Duel.Layout.IPvpDuelViewHolder<BB.Features.Pvp.Duel.Modules.Tutorial.Views.IPvpTutorialView>>().SetView(
                        Answers.Of<BB.Features.Pvp.Duel.Modules.Tutorial.Views.IPvpTutorialView>(("FadeComponent", new BB.Features.Pvp.Duel.Modules.Tutorial.Views.PvpTutorialFadeComponent(new ContainerNode(game), 0))));
                    var button = duel.Resolve<BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpBingoButtonView>();
                    Assert.False(button.Content.BlockEvents);

                    // HandleAsync is not awaited: the assert right after it shows the block is
                    // applied before the handler's first pause.
                    duel.Resolve<BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers.PvpTutorialStartedEventHandler>()
                        .HandleAsync(new BB.Features.Pvp.Duel.Modules.Tutorial.Events.PvpTutorialEvent("TutorialStarted"), steps.Token);

                    Assert.True(button.Content.BlockEvents);
                    steps.Cancel();
                }
            }
        }

        /// <summary>The pvp popup: the lobby, duel and matching areas, and the background music.</summary>
        private class PvpPopup : PopupViewBase<Unit>, IPvpPopupView
        {
            public PvpPopup(Game game) : base(new ContainerNode(game), null)
            {
                Lobby = new ContainerNode(game);
                Duel = new ContainerNode(game);
                Matching = new ContainerNode(game);
            }

            public ContainerNode Lobby { get; }
            public ContainerNode Duel { get; }
            public ContainerNode Matching { get; }
            /// <summary>
            /// Each read returns a new stub sound player.
            /// </summary>
            public IPvpSoundPlayer SoundPlayer => Answers.Of<IPvpSoundPlayer>();
            public IDisposable BlockNavigation() => null;
        }

        [Fact]
        public async Task The_pvp_controller_runs_a_duel_from_the_servers_lobby_answer_to_its_finish()
        {
            var game = new AgeGateTests.TestGame();
            // The lobby the server answers with later: one open arena with id 31 and price 1, a
            // balance of 5, and an end date a day ahead so the event is still running.
            var lobby = new PvpGetLobbyResponse
            {
                status = PvpEventStatus.Available, balance = 5, profile = new PvpUserProfileDto { name = "me" }, stats = new PvpUserStatisticDto(), endDate = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds(), themeName = "classic",
                arenas = new[] { new PvpArenaDto { id = 31, isOpened = true, price = 1, paytable = new PvpPaytableDto() } },
                progressive = new PvpProgressDto { maxProgress = 10, milestones = new[] { new PvpProgressMilestoneDto { id = 1, value = 10 } } },
            };
            // Each purchase's first two arguments: the id given in PvpData (12 below) and the
            // arena id.
            var purchased = new List<(int Id, int ArenaId)>();
            var closed = new List<int>();
            // The server answers later, as it does over the network.
            var lobbyAnswer = new TaskCompletionSource<PvpGetLobbyResponse>();
            // Set when the controller asks for the lobby, so the test can hold back the answer
            // until the request is in flight.
            var lobbyAsked = false;
            var api = Answers.Of<IPvpApi>(("GetLobbyDataAsync", (Func<object[], object>)(a => { lobbyAsked = true; return lobbyAnswer.Task; })),
                ("PurchaseArenaAsync", (Func<object[], object>)(a =>
                {
                    purchased.Add(((int)a[0], (int)a[1]));
                    // The purchase succeeds with game id duel-7 and balance 4, one less than the
                    // lobby's 5 after the arena price of 1; the test checks that both land in the
                    // data context.
                    return Task.FromResult(new PvpArenaPurchaseResponse { status = PvpGameStatus.Success, gameId = "duel-7", balance = 4, multiplier = new PvpMultiplierDto() });
                })),
                ("CloseAsync", (Func<object[], object>)(a => { closed.Add((int)a[0]); return Task.FromResult(new PvpCloseResponse()); })));
            // The stub answers the lobby view's event add accessors by keeping the handler, so the
            // test can later call it in place of the player's tap.
            Action<int> findOpponent = null;
            Action close = null;
            var lobbyView = Answers.Of<IPvpLobbyView>(("Content", new ContainerNode(game)), ("FramePulse", new ContainerNode(game).GetFramePulse()),
                ("BalanceComponent", Answers.Of<IPvpBalanceComponent>()), ("ProgressComponent", Answers.Of<IPvpLobbyPersonalProgressComponent>()),
                ("add_FindOpponentButtonClicked", (Func<object[], object>)(a => findOpponent = (Action<int>)a[0])),
                ("add_CloseButtonClicked", (Func<object[], object>)(a => close = (Action)a[0])));
            var popup = new PvpPopup(game);
            var duels = new List<IPvpPopupView>();
            // The duel command's result, held until the test lets the duel finish.
            var duel = new TaskCompletionSource<IOperationResult<PvpDuelResult>>();

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new PvpCompositionModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.Build();

                // The scope's name is the string "Pvp"; the minigame module and every stub live
                // here, so the controller resolves them from this scope.
                using (var scope = container.OpenScope(nameof(Pvp), b =>
                {
                    new PvpMinigameCompositionModule().Load(b);
                    b.RegisterInstance(api);
                    b.RegisterInstance(Answers.Of<IPvpViewsFactory>(("CreatePopupViewAsync", Task.FromResult<IOperationResult<IPvpPopupView>>(new OperationResult<IPvpPopupView>(popup)))));
                    b.RegisterInstance(Answers.Of<IPvpLobbyViewsFactory>(("LoadConfigAsync", Task.FromResult(new PvpLobbyUiConfig())),
                        ("CreateLobbyViewAsync", Task.FromResult<IOperationResult<IPvpLobbyView>>(new OperationResult<IPvpLobbyView>(lobbyView)))));
                    // Mandatory resources report completion at once.
                    b.RegisterInstance(Answers.Of<IPvpDownloadMandatoryResourcesCommand>(("ExecuteAsync", Task.FromResult<IOperationResult>(OperationResult.Completed))));
                    // The duel itself (matching, cards, balls on the duel's scene views) runs under the duel command.
                    b.RegisterInstance(Answers.Of<IPvpExecuteDuelCommand>(("ExecuteAsync", (Func<object[], object>)(a => { duels.Add((IPvpPopupView)a[1]); return duel.Task; }))));
                    b.RegisterInstance(new GameSession { UserProfile = new UserProfileModel { UserId = "me" } });
                    // A network strategy builder with null dependencies and no error converters,
                    // made fresh for each resolve.
                    b.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                        new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                    b.RegisterInstance<IOverlayFactory>(new AgeGateTests.NoOverlay());
                    b.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                    b.RegisterInstance(Answers.Of<IPvpDynamicConfig>());
                    b.RegisterInstance(Answers.Of<IPvpEventLogger>());
                    b.RegisterInstance(Answers.Of<IPvpResourcesLazyLoader>());
                    b.RegisterInstance(Answers.Of<IErrorHandler>());
                    b.RegisterInstance(Answers.Of<IShowErrorPopupCommand>());
                    b.RegisterInstance(Answers.Of<IMusicCoordinator>());
                    b.RegisterInstance(Answers.Of<IFeaturedTriggeringSystem>());
                    b.RegisterInstance(Answers.Of<IRewardConverter>());
                    b.RegisterInstance(Answers.Of<IFeatureFactory>());
                    b.RegisterInstance(Answers.Of<IRewardsHandler>());
                    b.RegisterInstance(Answers.Of<IPvpMessagingEventAggregator>());
                    b.RegisterInstance(Answers.Of<ISetupRewardsComponentCommand>());
                    b.RegisterInstance(Answers.Of<ICreateResourceCommand>());
                    // The lobby's popups and its view set-up on recompletion, which this run opens none of.
                    b.RegisterInstance(Answers.Of<IPvpSetupLobbyViewCommand>());
                    b.RegisterInstance(Answers.Of<IPvpShowRulesPopupCommand>());
                    b.RegisterInstance(Answers.Of<IPvpShowMilestoneRewardsPopupCommand>());
                    b.RegisterInstance(Answers.Of<IPvpShowEventCompletePopupCommand>());
                    b.RegisterInstance(Answers.Of<IPvpShowRefundPopupCommand>());
                    b.RegisterInstance(Answers.Of<IPvpBuyTicketsCommand>());
                    // The popup and controller commands are the real ones, registered in this
                    // scope so they resolve the stubs above.
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The view context combines the canvas, a new navigation stack, a guard for
                    // the current thread, an event stream with default settings and the scope's
                    // showing behaviour manager; the controllers below share it.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new global::EventStream.EventStreamSettings(), null),
                        scope.Resolve<IShowingBehaviorManager>());
                    // A root controller on the canvas, started so the pvp controller can be added
                    // under it.
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // Starts the pvp controller for PvpData 12 with this scope as its container;
                    // the task finishes when the controller does, after the popup is closed.
                    var running = scope.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<PvpController, PvpParameters, Unit>(root,
                        new PvpParameters(new PvpData(12), default), viewContext: viewContext, container: scope);
                    // Ticks the game until the condition holds, with a 30 second limit.
                    Task Until(Func<bool> condition) => AgeGateTests.TickUntil(game, condition, TimeSpan.FromSeconds(30));

                    await Until(() => lobbyAsked);
                    // A short real delay before answering, so the controller meets an answer that
                    // arrives some time after its request.
                    await Task.Delay(50);
                    lobbyAnswer.SetResult(lobby);
                    // The lobby shows the server's arenas; the player picks the first, the arena is bought and the duel starts.
                    await Until(() => findOpponent != null && close != null);
                    // Index 0 is the first arena in the lobby answer, which is why the purchase
                    // expected below names arena 31.
                    findOpponent(0);
                    await Until(() => duels.Count == 1);
                    // The data context read from the scope after the purchase holds the game id
                    // and the balance from the purchase answer.
                    var context = scope.Resolve<IPvpDataContext>();
                    Assert.Equal(new[] { (12, 31) }, purchased);
                    Assert.Equal("duel-7", context.Event.CurrentDuel.Matching.GameId);
                    Assert.Equal(4, context.Event.Balance);
                    // The duel command received the pvp popup itself as its second argument.
                    Assert.Same(popup, duels[0]);

                    // The duel finishes; back in the lobby the player closes the pvp popup and the server hears of it.
                    duel.SetResult(new OperationResult<PvpDuelResult>(PvpDuelResult.CreateSuccess()));
                    // The close handler captured from the lobby view is called right after the
                    // duel result is set.
                    close();
                    await Until(() => running.IsCompleted);
                    Assert.True(running.IsCompleted);
                    // The controller's result must be completed, not merely its task finished.
                    Assert.True((await running).IsCompleted);
                    // CloseAsync got the same id, 12, that the arena purchase used.
                    Assert.Equal(new[] { 12 }, closed);
                }
            }
        }
    }
}
