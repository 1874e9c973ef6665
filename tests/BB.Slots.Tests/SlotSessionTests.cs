using System;
using System.Collections.Generic;
using System.IO;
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
using BB.Slots.Common.Networking.Converters.Machine;
using BB.Slots.Common.Networking.Models;
using BB.Messaging;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Controllers.Parameters;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Layout;
using ContentSystem;
using DynamicConfig;
using BB.Features.Composition.Infra;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Newtonsoft.Json;
using Xunit;

namespace BB.Slots.Tests
{
    using Answers = BB.Features.Tests.TournamentsTests.Answers;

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

        /// <summary>
        /// The game above the slot city: it keeps the events the city sends up and, as the game's
        /// GameController does, sends the city on into its room once the city is loaded.
        /// </summary>
        internal class SlotsGame : ControllerBase
        {
            public readonly List<IEvent> Events = new List<IEvent>();

            protected override bool HandleEvent(IEvent e)
            {
                Events.Add(e);
                if (e is CityLoadedEvent)
                {
                    DispatchDivingEvent(ProceedToRoomEvent.Default);
                }

                return base.HandleEvent(e);
            }

            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        [Fact]
        public async Task The_slot_city_opens_the_room_the_servers_answer_names_and_starts_the_machine_with_its_components()
        {
            var server = new SlotServer
            {
                SlotDataJson = SlotData,
                Token = new GetIxtalorTokenResponse { accessToken = "token-1", gameType = "slots", matchingUrl = "matching.local" }
            };
            var messaging = new Messaging { RoomId = 7 };
            var files = Directory.CreateTempSubdirectory("slot-session-").FullName;
            using (var slot = new SlotScope(CityId, 10_000, server, b =>
            {
                foreach (var module in new BB.App.Composition.AppModules().Modules)
                {
                    module.Load(b);
                }

                // The Android host's services the app's network, social and featured parts take.
                b.RegisterInstance(Answers.Of<BB.Environment.IUserAgentProvider>());
                b.RegisterInstance(Answers.Of<BB.Environment.IPushNotificationsTokenProvider>());
                b.RegisterInstance(Answers.Of<BB.Features.Analytics.AppsFlyer.IAppsFlyer>());
                b.RegisterInstance(Answers.Of<global::Facebook.Common.IFacebook>());
                b.RegisterInstance(new BB.SocialNetwork.OpenGraphSettings(string.Empty));
                b.RegisterInstance(Answers.Of<Core.Network.INetworkStatusMonitor>(("Status", new Core.Network.NetworkStatus(Core.Network.NetworkConnection.Wifi))));
                b.RegisterInstance(Answers.Of<BB.Environment.IBrowser>());
                b.RegisterInstance(Answers.Of<BB.Features.UserService.IClientInfo>());
                b.Register<IGuidGenerator, DefaultGuidGenerator>();
                b.RegisterInstance(Answers.Of<BB.Environment.ISystemRateUsService>());
                b.RegisterInstance(Answers.Of<BB.Environment.ISystemSettings>());
                b.RegisterInstance(Answers.Of<IScreenInfo>());
                b.RegisterInstance(Answers.Of<BB.Environment.IClipboard>());
                // The store's billing as the Android host composes it (BB.App.GooglePlay's payments module, on the
                // billing stand-in); nothing is bought here.
                new BB.App.GooglePlay.Composition.GooglePlayPaymentsModule().Load(b);
                b.RegisterInstance<InAppPurchases.Android.Common.IActivity>(new GameActivity());
                b.RegisterInstance(new Directories(new Paths { Game = Path.Combine(files, "game"), Cache = Path.Combine(files, "cache"), Logs = Path.Combine(files, "logs"), CrashReports = Path.Combine(files, "crashes") }, new Core.Storage.XStorage()));
                // What the game creates itself (BingoBlitzGame's GameModule): its screen settings and
                // tracker and its content (the game's package is not part of its code).
                b.RegisterInstance(new ScreenSettings(new Monosyne.Platform.DisplayMode(1920, 1080), 1080));
                b.RegisterDelegate(c => new BB.Features.Resources.Remote.Default.DefaultResourceSettings(new BB.Features.Settings.ApplicationSetttingsProvider(
                        new Core.Settings.FilePerKeyValueStorage(c.Resolve<Directories>().Cache.Subdirectory("RemoteResources"), new BB.Features.Settings.JsonObjectSerializer())),
                        new BB.Features.Storage.Cache.CacheCleaner(c.Resolve<Directories>().Cache)))
                    .As<BB.Features.Resources.Remote.Default.IDefaultResourceSettings>().SingleInstance();
                b.RegisterDelegate(c => new Scenes(c.Resolve<Monosyne.Game>(), files))
                    .As<ContentSystem.IContentProvider>().As<ContentSystem.IDymanicContentRegistrar>().SingleInstance();
                b.RegisterDelegateDecorator<IUiFactory>((c, factory) => new Views(c.Resolve<Monosyne.Game>(), factory));
                b.RegisterDelegate<BB.ScreenTracking.IScreenTracker>(c => new BB.ScreenTracking.ScreenTracker(new ContainerNode(c.Resolve<Monosyne.Game>()), c.Resolve<Monosyne.Game>().FramePulse)).SingleInstance();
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
                // The city lookup (BB.Features' CityModule composes CityFacade) is not on this path: the answer earns
                // no collection items, so the preloader does not call it.
                b.RegisterInstance<Func<int, BB.Features.Communication.GameSession, ICityFacade>>((id, session) => null);
            }))
            {
                // As the game's login does (AuthScopeController takes it first), the session's update
                // service is in before the machine's components: resolved from inside them, its chain
                // passes Autofac's depth limit.
                slot.Authenticated.Resolve<BB.Features.Communication.ISessionUpdateService>();
                slot.Game.Initialize();
                var canvas = new ContainerNode(slot.Game);
                slot.Game.AddComponent(canvas);
                var factory = slot.Scope.Resolve<IControllerFactory>();
                var game = factory.CreateEx<SlotsGame>(slot.Scope).WithCanvas(canvas).Build();
                game.Start();
                // As the game's SlotsGameController: the city in its view context over the room's popups.
                var popups = new ContainerNode(slot.Game);
                canvas.AddChild(popups);
                var city = factory.CreateEx<SlotCityController, SlotCityControllerParams>(
                        new SlotCityControllerParams { CityId = CityId, JoinSource = "lobby" }, slot.Scope)
                    .WithContext(slot.Scope.Resolve<ViewContextFactory>()(popups, "Room")).WithCanvas(canvas).Build();
                game.AddController(city);

                // The engine runs frames until the machine's components run under the machine's
                // controller (or the city ends).
                var holder = slot.Scope.Resolve<ISlotDataModelsHolder>();
                var machine = slot.Scope.Resolve<ISlotFactory>().GetSlotData(CityId);
                var started = DateTime.UtcNow;
                while (!(machine.BuiltFrameworkComponents.FirstOrDefault()?.Parent is SlotMachineController { State: ControllerState.Running })
                       && !city.Result.IsCompleted && DateTime.UtcNow - started < TimeSpan.FromSeconds(20))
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
                // The machine's components, each built by the preloader, and the city loaded.
                Assert.Equal(machine.FrameworkComponentsInfo.Count(), machine.BuiltFrameworkComponents.Count());
                Assert.Single(game.Events.OfType<CityLoadedEvent>());
                // The room entered: the machine's controller runs them.
                Assert.All(machine.BuiltFrameworkComponents, c => Assert.Equal(ControllerState.Running, Assert.IsType<SlotMachineController>(c.Parent).State));
            }

            Directory.Delete(files, true);
        }

        /// <summary>
        /// The machine's data names the player's personal progressive at level 2 without a
        /// collection achievement; the unified progressive of the machine takes it on joining.
        /// </summary>
        [Fact]
        public void A_personal_progressive_without_a_collection_achievement_is_taken_from_the_machines_data()
        {
            var slotData = SlotData.Replace(@"""defaultTier"": 1", @"""defaultTier"": 1, ""personalProgressiveV2"": { ""personalProgressiveV2"": { ""level"": 2 } }");
            var progressive = new BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services.UnifiedProgressiveDataRepository();

            progressive.Collect(JsonConvert.DeserializeObject<SlotDataModel>(slotData).ToModel());

            Assert.Equal(2, progressive.PersonalProgressLevel);
        }

        /// <summary>
        /// A machine's colour data need not colour every part of the bottom panel: a part it has
        /// no colour for is shown in white, as with no colour data at all.
        /// </summary>
        [Fact]
        public void A_bottom_panel_part_the_machines_colour_data_has_no_colour_for_is_white()
        {
            var colors = new BB.Slots.Common.Views.Bottom.V1.ColorDataView(new ContainerNode(new TestGame()), null);

            Assert.Same(BB.Slots.Common.Ui.UiColor.White, colors.GetUiColor(BB.Slots.Common.Views.Conventions.ColorDataConventionIds.BetButtonColorId));
        }

        /// <summary>
        /// The game's content on the engine stand-in: the game's package is not part of its code, so
        /// each scene the game asks for is a blank placeholder scene (DECISIONS rule 7).
        /// </summary>
        private sealed class Scenes : DynamicContentProvider, IContentProvider
        {
            private readonly Monosyne.Game _game;

            public Scenes(Monosyne.Game game, string folder)
                : base(new ContentProvider(new ContentHierarchy(new ContentHierarchyBuilder(new ContentBuilder(game)).Build(new Monosyne.Storage.FileStorage(folder)), null)))
                => _game = game;

            public new ContentNode Get(string key)
            {
                if (!Contains(key))
                {
                    RegisterContent(key, new Monosyne.Content.HierarchicContentManager(null, new Monosyne.Content.ContentManager(_game, null)));
                }

                return base.Get(key);
            }
        }

        private sealed class GameActivity : Android.App.Activity, InAppPurchases.Android.Common.IActivity
        {
            Android.App.Activity InAppPurchases.Android.Common.IActivity.Activity => this;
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

        /// <summary>The room's messaging connection: it joins the room it is given; no message comes in the room.</summary>
        private sealed class Messaging : IMessagingService, IMessenger
        {
            public int RoomId;
            public (string, string) Connected;
            public event Action<MessagingDisconnectedEventArgs> Disconnected = a => { };
            public event Action<string, Exception> ProcessMessageError = (a, b) => { };
            public bool IsConnected => Connected.Item1 != null;
            public IMessenger Messenger => this;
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
            public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> asyncHandler, string messageType) => new SubscriptionToken<TPayload>(this, asyncHandler);
            public void Unsubscribe<TPayload>(Action<Message<TPayload>> asyncHandler) { }
            public Task SendAsync(string command, MessagingServiceRequest request) => Task.CompletedTask;
            public void Send(string command, MessagingServiceRequest request) { }
        }

        /// <summary>
        /// The game's view factory on the engine stand-in, over blank placeholder scenes: the slot
        /// layout's scene holds the experience container's inner node its view takes, so the layout
        /// is built over nodes with the ids and structure it looks up.
        /// </summary>
        private sealed class Views : IUiFactory
        {
            private readonly Monosyne.Game _game;
            private readonly IUiFactory _factory;

            public Views(Monosyne.Game game, IUiFactory factory)
            {
                _game = game;
                _factory = factory;
            }

            public TView Create<TView>(bool initialize = true) where TView : IContentView
            {
                if (typeof(TView) != typeof(MobileSlotLayoutView))
                {
                    return _factory.Create<TView>(initialize);
                }

                var root = new ContainerNode(_game);
                var experience = new ControlNode(_game) { Id = "experience_container" };
                experience.AddChild(new ContainerNode(_game));
                root.AddChild(new ControlNode(_game) { Id = "background_container" });
                root.AddChild(new BoundsLayoutElementNode(_game) { Id = "machine_container" });
                root.AddChild(experience);
                root.AddChild(new BoundsLayoutElementNode(_game) { Id = "top_ui_container" });
                root.AddChild(new BoundsLayoutElementNode(_game) { Id = "collections_container" });
                root.AddChild(new ControlNode(_game) { Id = "chat_container" });
                return (TView) (object) new MobileSlotLayoutView(root, null);
            }

            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => _factory.Create<TView>(path, initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView => _factory.TryCreate(out view, initialize);
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView => _factory.TryCreate(path, out view, initialize);
        }
    }
}
