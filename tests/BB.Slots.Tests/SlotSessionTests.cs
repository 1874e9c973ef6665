using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Assets;
using BB.Controllers;
using BB.Device;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.City.Models;
using BB.Features.ErrorHandling;
using BB.Ixtalor;
using BB.Features.Ixtalor;
using BB.Slots.Common.Networking.Models;
using BB.Messaging;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Controllers.Parameters;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Layout;
using BB.Slots.Common.Views.Sounds;
using DynamicConfig;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Slots.Tests
{
    public class SlotSessionTests
    {
        private const int CityId = 101;

        /// <summary>
        /// The machine the server answers with: one active apparatus of one reel and one payline,
        /// one symbol and its art, and one bet tier.
        /// </summary>
        private const string SlotData = @"{
            ""machine"": {
                ""info"": { ""name"": ""test machine"", ""paylineCount"": 1, ""version"": ""1"" },
                ""apparatus"": [ {
                    ""info"": { ""id"": 0, ""status"": 1 },
                    ""cellGroups"": [ { ""info"": { ""reelId"": 1, ""cellGroupId"": 1 }, ""cells"": [ { ""orderId"": 1, ""groupId"": 1 } ] } ],
                    ""paylineGroups"": [ { ""paylines"": [ { ""g"": 1, ""cg"": 1, ""co"": 1, ""o"": 1 } ] } ] } ],
                ""symbols"": [ { ""r"": 1, ""s"": 1, ""i"": 1, ""o"": 1 } ],
                ""symbolAssets"": [ { ""symbolTypeId"": 1, ""label"": ""seven"" } ],
                ""assets"": { ""symbols"": { ""data"": [ { ""instanceName"": ""seven"", ""symbolId"": 1 } ] } },
                ""betStructures"": [ { ""betTiers"": [ { ""tier"": 1, ""bet"": 10, ""levelScalar"": 0, ""levelUnlock"": 1 } ] } ],
                ""plugins"": [ ]
            },
            ""player"": { ""defaultTier"": 1 }
        }";

        /// <summary>The game above the slot city: it keeps the events the city sends up.</summary>
        internal class SlotsGame : ControllerBase
        {
            public readonly List<IEvent> Events = new List<IEvent>();

            protected override bool HandleEvent(IEvent e)
            {
                Events.Add(e);
                return base.HandleEvent(e);
            }

            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        [Fact]
        public async Task The_slot_city_opens_the_room_the_servers_answer_names_and_loads_the_machines_model()
        {
            var server = new SlotServer
            {
                SlotDataJson = SlotData,
                Token = new GetIxtalorTokenResponse { accessToken = "token-1", gameType = "slots", matchingUrl = "matching.local" }
            };
            var messaging = new Messaging { RoomId = 7 };
            using (var slot = new SlotScope(CityId, 10_000, server, b =>
            {
                b.RegisterInstance<IUiFactory>(new Views(null));
                b.RegisterInstance<IDeviceInfo>(new Phone());
                b.RegisterInstance(new NavigationStack());
                b.RegisterInstance<Monosyne.Input.AbstractTouchTranslator>(new Monosyne.Input.GesturesTranslator(null, null, default));
                b.RegisterInstance<IMessagingService>(messaging).Keyed("IMessagingService");
                b.RegisterInstance<ICitiesRepository>(new Cities());
                b.Register<ICityMapper, CityMapper>();
                b.RegisterInstance<BB.Features.Communication.StaticData.IStaticDataRepository>(new BB.Features.Communication.StaticData.StaticDataRepository());
                b.Register<IIxtalorSettins, IxtalorSettins>();
                // The game's network error strategy; its popups are shown only on a failed call.
                b.RegisterDelegate<Func<INetworkExecutionStrategyBuilder>>(c =>
                {
                    var errors = c.Resolve<IErrorHandler>();
                    return () => new NetworkExecutionStrategyBuilder(errors, null, null, null, null, null, new IErrorDescriptionToErrorCodeConverter[0]);
                });
                // 018's CityFacade is still left out there; the answer earns no collection items,
                // so the preloader does not call it.
                b.RegisterInstance<Func<int, BB.Features.Communication.GameSession, ICityFacade>>((id, session) => null);
            }))
            {
                slot.Game.Initialize();
                var canvas = new ContainerNode(slot.Game);
                slot.Game.AddComponent(canvas);
                ((Views) slot.Scope.Resolve<IUiFactory>()).Game = slot.Game;
                var factory = slot.Scope.Resolve<IControllerFactory>();
                var game = factory.CreateEx<SlotsGame>(slot.Scope).WithCanvas(canvas).Build();
                game.Start();
                var city = factory.CreateEx<SlotCityController, SlotCityControllerParams>(
                        new SlotCityControllerParams { CityId = CityId, JoinSource = "lobby" }, slot.Scope)
                    .WithCanvas(canvas).Build();
                game.AddController(city);

                // The engine runs frames until the machine's model is in; the test stops there. The
                // preloader then builds the machine's components: SlotPopupsComponent's out-of-coins
                // popup goes through the lobby's featured system, whose action handlers reach most of
                // the app (017's AppModules, still left out, and the Android host's payments and
                // Facebook), so the machine does not start here yet.
                var holder = slot.Scope.Resolve<ISlotDataModelsHolder>();
                var started = DateTime.UtcNow;
                while (holder.SlotDataModel == null && !city.Result.IsCompleted && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                {
                    slot.Game.Tick(TimeSpan.FromMilliseconds(50));
                    await Task.Delay(5);
                }

                Assert.False(city.Result.IsCompleted);
                Assert.Empty(slot.Errors.Codes);
                // The room: the token asked for this city, the room joined with it and named after the
                // city and the room number; the city's messages are subscribed once the city is selected.
                Assert.Equal(CityId, server.TokenCityId);
                Assert.Equal(("slots", "token-1"), messaging.Connected);
                var room = Assert.Single(game.Events.OfType<SlotRoomSelectedEvent>());
                Assert.Equal("Test City n.7", room.RoomName);
                Assert.True(server.Subscribed);
                // The machine: the server's model is the slot's data.
                Assert.Equal("test machine", holder.SlotDataModel.Machine.Info.Name);
                Assert.Equal(CityId, slot.Scope.Resolve<ISlotUserSession>().CityId);
            }
        }

        private sealed class Phone : IDeviceInfo
        {
            public string ClientVersion => "1";
            public int Revision => 1;
            public string DeviceUniqueIdentifier => "device-1";
            public string OsName => "android";
            public string LegacyOsName => "android";
            public string DeviceName => "test";
            public string AssignedDeviceName => "test";
            public string IxtalorRuntimeName => "test";
            public string OsVersion => "1";
            public long TotalMemory => 0;
            public long MemoryUsage => 0;
            public long AvailableFreeSpace => 0;
            public string Carrier => "";
            public string SystemArchitecture => "arm64";
            public double TimeZoneOffset => 0;
            public float DisplayXDpi => 160;
            public float DisplayYDpi => 160;
            public string[] PlatformConfigPrefixes => new string[0];
            public string ServerPlatformName => "android";
            public string ClientDeviceType => "phone";
            public string ApplicationType => "app";
            public ResourceFormat ResourceFormat => default;
            public ScreenLayoutType ScreenLayoutType => ScreenLayoutType.Phone;
        }

        /// <summary>The game's static city data: one city.</summary>
        private sealed class Cities : ICitiesRepository
        {
            private readonly CityModel _city = new CityModel { Id = CityId, Name = "Test City" };
            public CityModel Get(int id) => id == CityId ? _city : null;
            public CityModel Get(string cityPrefix) => null;
            public IEnumerable<CityModel> List() => new[] { _city };
            public bool Contains(int id) => id == CityId;
        }

        /// <summary>The room's messaging connection: it joins the room it is given.</summary>
        private sealed class Messaging : IMessagingService
        {
            public int RoomId;
            public (string, string) Connected;
            public event Action<MessagingDisconnectedEventArgs> Disconnected = a => { };
            public event Action<string, Exception> ProcessMessageError = (a, b) => { };
            public bool IsConnected => Connected.Item1 != null;
            public IMessenger Messenger => null;
            public IMessageServiceLifecycle ServiceLifecycle => null;
            public MessagingState State => IsConnected ? MessagingState.Connected : MessagingState.Disconnected;

            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default)
            {
                Connected = (gameType, accessToken);
                return Task.FromResult(MessagingConnectResult.Successful(RoomId));
            }

            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default)
                => ConnectAsync(gameType, accessToken, cancellationToken);

            public Task<MessagingDisconnectResult> DisconnectAsync() => Task.FromResult<MessagingDisconnectResult>(null);
            public Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args) => DisconnectAsync();
        }

        /// <summary>
        /// The game's view factory on the engine stand-in: the scenes are not part of the game's code,
        /// so the layout is built over blank nodes with the ids it looks up, and the sounds are the
        /// slots' own sound stubs.
        /// </summary>
        private sealed class Views : IUiFactory
        {
            public Monosyne.Game Game;
            public Views(Monosyne.Game game) => Game = game;

            public TView Create<TView>(bool initialize = true) where TView : IContentView
            {
                object view;
                if (typeof(TView) == typeof(MobileSlotLayoutView))
                {
                    var root = new ContainerNode(Game);
                    var experience = new ControlNode(Game) { Id = "experience_container" };
                    experience.AddChild(new ContainerNode(Game));
                    root.AddChild(new ControlNode(Game) { Id = "background_container" });
                    root.AddChild(new BoundsLayoutElementNode(Game) { Id = "machine_container" });
                    root.AddChild(experience);
                    root.AddChild(new BoundsLayoutElementNode(Game) { Id = "top_ui_container" });
                    root.AddChild(new BoundsLayoutElementNode(Game) { Id = "collections_container" });
                    root.AddChild(new ControlNode(Game) { Id = "chat_container" });
                    view = new MobileSlotLayoutView(root, null);
                }
                else if (typeof(TView) == typeof(ISharedSoundsView))
                {
                    view = new SharedSoundsStub(Game);
                }
                else if (typeof(TView) == typeof(ISlotSoundsView))
                {
                    view = new SlotSoundsStub(Game);
                }
                else if (typeof(TView) == typeof(ISlotPreloaderView))
                {
                    var root = new ContainerNode(Game);
                    root.AddChild(new SpriteNode(Game) { Id = "background" });
                    root.AddChild(new ProgressBarNode(Game) { Id = "progress" });
                    root.AddChild(new ButtonNode(Game) { Id = "back_button" });
                    view = new SlotPreloaderView(root, null);
                }
                else
                {
                    throw new NotSupportedException(typeof(TView).Name);
                }

                return (TView) view;
            }

            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => Create<TView>(initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
        }
    }
}
