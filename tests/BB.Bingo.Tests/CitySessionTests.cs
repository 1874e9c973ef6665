using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Bingo.City;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common.Session;
using BB.Bingo.Room;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Controllers;
using BB.Device;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.City;
using BB.Features.Communication.City.Model;
using BB.Features.FeaturedSystem;
using ContentSystem;
using ContentSystem.Resources;
using ContentSystem.Scenes;
using Ioc;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Nodes;
using Xunit;

namespace BB.Bingo.Tests
{
    public class CitySessionTests
    {
        private const int CityId = 3;

        /// <summary>The game above the bingo city: once the city is loaded it lets the player into the room.</summary>
        internal sealed class BingoGame : ControllerBase
        {
            public readonly List<IEvent> Events = new List<IEvent>();

            protected override bool HandleEvent(IEvent e)
            {
                Events.Add(e);
                if (e is CityLoadedEvent)
                {
                    DispatchDivingEvent(ProceedToRoomEvent.Default);
                    return true;
                }

                return base.HandleEvent(e);
            }

            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        /// <summary>
        /// Runs on one thread, as the game runs its frames: the room's modules start in an async void
        /// OnStart whose continuations come back to the game's thread, not to the thread pool. (The
        /// thread is left to end with the process: the room's async void starts outlive the test.)
        /// </summary>
        [Fact]
        public Task The_city_enters_the_room_the_city_api_selects_and_opens_the_room_with_its_modules()
            => new Nito.AsyncEx.AsyncContextThread().Factory.StartNew(EntersTheRoomAsync).Unwrap();

        private static async Task EntersTheRoomAsync()
        {
            var api = new CityApi(new SelectRoomResponse
            {
                city_id = CityId, room_name = "Room 7", accessToken = "token-1", gameType = "bingo", matchingUrl = "matching.local",
                // The room's modules as the server turns them on: the room's network module.
                city_modules = new CityModuleDto { game_options = new GameOptionsDto { ixtalor = new ModuleOptionsDto { isActive = true } } }
            });
            var server = new RoomServer { Room = new RoomDataModel { room_id = 12, room_name = "Room 7 #12", game_id = "game-5" } };
            using (var room = new BingoScope(server, b =>
            {
                new BingoCityModule(Defaults<IDeviceInfo>.Create()).Load(b);
                new BB.Bingo.Room.NetworkCommunication.NetCommunicationModule().Load(b);
                // The room's layout (its scene is not part of the game's code) in place of the one the city module loads.
                b.RegisterDelegate<BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView>(c => new Layout(c.Resolve<Game>())).Keyed("BingoRoomLayout").InstancePerLifetimeScope();
                b.RegisterInstance<ICityApi>(api);
                // The game's room messaging, which the city module decorates for the room.
                b.RegisterInstance<BB.Messaging.IMessagingService>(server).Keyed("IMessagingService");
                b.RegisterInstance<ICitiesRepository>(new Cities());
                b.RegisterDelegate(c => new SceneFactory(new ResourceFactory(CityContent(c.Resolve<Game>()))));
                b.RegisterInstance(new NavigationStack());
                b.RegisterInstance(Defaults<IFeaturedSystemExpirer>.Create());
                b.RegisterInstance(Defaults<IFeaturedSystemWorkflowManager>.Create());
                b.RegisterInstance(Defaults<EventStream.IEventStream>.Create());
                b.RegisterInstance(Defaults<BB.ScreenTracking.IScreenTracker>.Create());
                // The game's rewards, music and loading monitor, kept outside the room.
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsManager>.Create());
                b.RegisterInstance(Defaults<BB.Features.Infra.Coordinators.IMusicCoordinator>.Create());
                b.Register<BB.Features.LoadingMonitoring.LoadingMonitoringEventAggregator>();
                b.RegisterInstance(Defaults<BB.Features.CityEvents.ICityEventsEventsProducer>.Create());
                // The game's flow units, run as the game's infrastructure runs them.
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
                // The game's error popups, shown only on a failed call.
                b.RegisterInstance(Defaults<BB.Commands.IShowPopupCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.IShowErrorPopupCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.IErrorMessageProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.IMultipleSessionsHandler>.Create());
                b.RegisterDelegate<Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(c => () => new BB.Features.ErrorHandling.NetworkExecutionStrategyBuilder(c.Resolve<BB.Features.ErrorHandling.IErrorHandler>(), null, null, null, null, null, new BB.Features.ErrorHandling.IErrorDescriptionToErrorCodeConverter[0]));
            }))
            {
                var factory = room.Scope.Resolve<IControllerFactory>();
                var viewContext = new ViewContext(room.Canvas, new NavigationStack(), new BB.Utils.ThreadGuard(new Monosyne.Threading.CurrentThreadEnvironment()),
                    new EventStream.EventStream(null, null, new EventStream.EventStreamSettings(), null), Defaults<BB.UI.ShowingBehavior.IShowingBehaviorManager>.Create());
                var game = factory.CreateEx<BingoGame>(room.Scope).WithCanvas(room.Canvas).WithContext(viewContext).Build();
                game.Start();
                var city = factory.CreateEx<BingoCityController, CityConnectParameters>(
                    new CityConnectParameters(new CityConnectionSettings(CityId, "lobby"), BingoGameMode.Normal), room.Scope).WithCanvas(room.Canvas).WithContext(viewContext).Build();
                game.AddController(city);
                // The server answers once the city is running (an answer during its start would
                // reach it while it is still Starting, which the game's diving events skip).
                api.Answer();

                var started = DateTime.UtcNow;
                while ((server.Joined == null || !game.Events.OfType<BB.Bingo.City.Common.Events.BingoRoomInfoChanged>().Any()) && !city.Result.IsCompleted && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                {
                    room.Pulse.Pulsate(50f);
                    await Task.Delay(5);
                }

                Assert.Empty(room.Errors.Codes);
                Assert.False(city.Result.IsCompleted);
                // The city asked the server for a room in this city, and the room it selected is the session's.
                Assert.Equal((CityId, "lobby"), api.Selected);
                Assert.Single(game.Events.OfType<CityLoadedEvent>());
                // The room controller started in the city.
                Assert.Single(game.Events.OfType<BB.Bingo.City.Common.Events.BingoRoomInfoChanged>());
                var session = room.Scope.Resolve<IBingoSession>();
                Assert.Equal("token-1", session.Room.AccessToken);
                Assert.Equal(CityId, room.Scope.Resolve<BB.Features.Communication.GameSession>().GameInfo.LastPlayedBingoCityId);
                // The room's modules loaded: the network module joined the room server with the
                // selected room's token, and the room took the name the room server gave it.
                Assert.Equal(("bingo", "token-1"), (server.Joined.GameType, server.Joined.AccessToken));
                Assert.Equal((12, "Room 7 #12"), (session.Room.RoomId, session.Room.RoomName));
            }
        }

        /// <summary>
        /// The room server can't be joined (the connection times out): the network module fails its load with a bingo
        /// error, which the room's modules controller reports as a room error, and takes no room data.
        /// </summary>
        [Fact]
        public async Task A_room_the_network_module_cant_join_fails_its_load_with_a_communication_error()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new BB.Bingo.Room.NetworkCommunication.NetCommunicationModule().Load(b);
                b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Communication.IBingoRoomNetworkConnector>.With(
                    ("ConnectAsync", Task.FromResult(new BB.Bingo.Room.Common.Communication.BingoMessagingConnectResult(false, null, new TimeoutException())))));
                b.RegisterInstance<IBingoSession>(new BingoSession(new RoomModel { CityId = CityId }, id => Defaults<ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                room.Bootstrap("net_communication");
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<BB.Commands.ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters("net_communication"), null, null, room.Canvas);

                var error = await Assert.ThrowsAsync<BB.Bingo.Common.Exception.BingoGameException>(() => module.LoadAsync(System.Threading.CancellationToken.None));
                Assert.Equal(BB.Bingo.Common.Exception.BingoGameExceptionType.CommunicationGeneralError, error.ErrorCode);
                Assert.Null(room.Scope.Resolve<IBingoSession>().Room.RoomName);
            }
        }

        /// <summary>
        /// The game's content with the city's background scene in it (the scenes are not part of the
        /// game's code): a blank node holding the background texture the city's loader reads.
        /// </summary>
        private static IContentProvider CityContent(Game game)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var root = new ContentHierarchyBuilder(new NoContent()).Build(new Monosyne.Storage.DirectoryFileStorage(folder));
            var content = new DynamicContentProvider(new ContentProvider(new ContentHierarchy(root, null)));
            content.RegisterContent($"dynamic/bingo/city_{CityId}/background", new HierarchicContentManager(null, new Background(game)));
            return content;
        }

        private sealed class NoContent : IContentBuilder
        {
            public IHierarchicContentManager Build(Monosyne.Storage.IFileStorage storage, string rootPath) => null;
            public IHierarchicContentManager BuildBinary(Monosyne.Storage.IFileStorage storage, string rootPath, string bipPath) => null;
        }

        private sealed class Background : IContentManager
        {
            private readonly Game _game;
            public Background(Game game) => _game = game;
            public string Tag { get; set; }
            public T Load<T>(string name) => (T) Load(typeof(T), name);

            public object Load(Type type, string name)
            {
                var scene = new ContainerNode(_game);
                var texture = new TextureNode(_game) { Id = "city_bg" };
                texture.TextureRenderer.Texture = new Monosyne.Graphics.Texture2D(16, 16);
                scene.AddChild(texture);
                return scene;
            }

            public Stream OpenStream(string name) => null;
            public void UnLoad() { }
            public void Dispose() { }
        }

        /// <summary>The city API: it answers a room selection with the room it was given.</summary>
        private sealed class CityApi : ICityApi
        {
            private readonly SelectRoomResponse _room;
            public (int, string) Selected;
            public CityApi(SelectRoomResponse room) => _room = room;

            private readonly TaskCompletionSource<UniformResponse<SelectRoomResponse>> _answer = new TaskCompletionSource<UniformResponse<SelectRoomResponse>>();

            /// <summary>The answer comes over the network: when the test lets it arrive.</summary>
            public Task<UniformResponse<SelectRoomResponse>> SelectAsync(int cityId, string joinFriendId, string joinSource, string sourceUuid)
            {
                Selected = (cityId, joinSource);
                return _answer.Task;
            }

            public void Answer() => _answer.SetResult(new UniformResponse<SelectRoomResponse>(_room));

            public Task<UniformResponse<CheckUpdateCityResponse>> CheckUpdateAsync(int cityId) => throw new NotSupportedException();
            public Task<CheckAccessibilityCityResponse> CheckAccessibilityAsync(int cityId) => throw new NotSupportedException();
        }

        /// <summary>The game's static city data: one bingo city.</summary>
        private sealed class Cities : ICitiesRepository
        {
            private readonly CityModel _city = new CityModel { Id = CityId, Name = "Test City" };
            public CityModel Get(int id) => id == CityId ? _city : null;
            public CityModel Get(string cityPrefix) => null;
            public IEnumerable<CityModel> List() => new[] { _city };
            public bool Contains(int id) => id == CityId;
        }
    }
}
