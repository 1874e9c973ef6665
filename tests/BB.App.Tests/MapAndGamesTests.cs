using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BB.App.Composition;
using BB.App.Games;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.City;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.Settings;
using BB.Features.Tests;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.Utils;
using Core.Settings;
using Core.Storage;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.App.Tests
{
    public class MapAndGamesTests
    {
        internal const string Config = "slots:\n  machine_timeout_ms: 5000\nremote_assets:\n  default_size_policy: ignore\n  trackable_size_policy: ignore\ngame:\n  daily_tournament_city_id: 90\nstage_data:\n  assets_url: assets/\n  assets_path: '{resolution}/{packageName}'\n  assets_versions_url: assets/\n  assets_versions_path: versions\n  fs_assets_url: assets/\n  fs_assets_path: '{resolution}/featured'\n";

        /// <summary>What the platform (BB.XA, BB.App.GooglePlay) hands the game; outside the map's and the games' jobs.</summary>
        private static readonly Type[] PlatformServices =
        {
            typeof(BB.Environment.IUserAgentProvider), typeof(BB.Device.IDeviceInfo), typeof(BB.Device.IScreenInfo), typeof(BB.Environment.IBrowser),
            typeof(BB.Features.Analytics.AppsFlyer.IAppsFlyer), typeof(BB.Environment.IPushNotificationsTokenProvider), typeof(Facebook.Common.IFacebook),
            typeof(BB.Features.UserService.IClientInfo), typeof(BB.Device.IGuidGenerator), typeof(BB.Environment.ISystemRateUsService),
            typeof(BB.Environment.ISystemSettings), typeof(InAppPurchases.IProductProvider),
            typeof(BB.Environment.IFullScreen),
            typeof(BB.Logging.IExtraLogging), typeof(ITlsCertificateManager), typeof(BB.Features.Communication.Authentication.IDeviceInfoRequestComposer),
            typeof(BB.Features.Network.INetworkConnectionTypeProvider), typeof(Core.Network.IProxyStatusMonitor), typeof(BB.Environment.IApplicationExit),
            typeof(BB.Environment.ILocalNotificationsScheduler), typeof(SecureStorage.ISecureStorage), typeof(BB.Features.Utils.ISubOsNameProvider), typeof(BB.Environment.IApplicationMarketplace),
            typeof(BB.Features.Analytics.AppSee.IAppSee), typeof(BB.Features.Appboy.IAppboyService), typeof(BB.Features.Bootstrap.IBingoApp), typeof(Core.App.IApp), typeof(InAppPurchases.IPaymentService),
            typeof(InAppPurchases.IPaymentService<BB.Features.Payments.Flows.Modules.Cash.Core.Models.PaymentExtra>),
        };

        /// <summary>The scenes the side panel, the menu and the bingo game load (blank: the art is not part of the game's code).</summary>
        private static readonly string[] DownloadedScenes = { "builtin/loading", "dynamic/hud/top", "dynamic/hud/side", "builtin/features/user_avatar", "builtin/bingo/bingo_game" };

        /// <summary>The scenes the bingo room's modules load (blank: the art is not part of the game's code).</summary>
        private static readonly string[] RoomScenes = { "builtin/bingo/select_cards" };

        /// <summary>The bingo city's background art (the art is not part of the game's code): a scene with the background texture the city's preloader reads.</summary>
        private sealed class CityBackground : Monosyne.Content.IContentManager
        {
            private readonly Game _game;
            public CityBackground(Game game) => _game = game;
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

        /// <summary>The game on the engine stand-in's platform (its media providers, file system and threads).</summary>
        internal sealed class PlatformGame : Game
        {
            public PlatformGame(string directory) : base(new Monosyne.Platform.DefaultPlatform(new Monosyne.Platform.DisplayMode(1920, 1080), directory, directory))
            {
                GameView = new Monosyne.Platform.PlatformGameView(new Monosyne.Platform.DisplayMode(1920, 1080));
            }
        }

        internal static BB.Features.Communication.StaticData.Dto.CityDto City(int id, string prefix, bool tournament) =>
            Newtonsoft.Json.JsonConvert.DeserializeObject<BB.Features.Communication.StaticData.Dto.CityDto>(
                "{\"id\":" + id + ",\"name\":\"" + prefix + "\",\"prefix\":\"" + prefix + "\",\"type\":\"bingo\",\"is_tournament\":" + (tournament ? "true" : "false")
                + ",\"city_level\":[{\"city_level\":1,\"player_level\":1}],\"tiers\":[],\"collections\":[],\"winning_patterns\":[],\"next_city_ids\":[],\"previous_city_ids\":[]}");

        /// <summary>
        /// A bingo city opens as the HUD opens it from the map (GameStartRequestedEvent): BingoGameController, created in
        /// the player's scope of the game's composition (AppModules and the "Configured"/"Authenticated" scopes as
        /// RootController opens them), opens the "Bingo" scope with BingoModules and starts the city's controller, which
        /// asks the city API for a room in that city.
        /// </summary>
        [Fact]
        public Task A_bingo_city_opens_through_BingoGameController_in_the_bingo_scope_and_its_city_controller_asks_for_a_room() =>
            InBingoCity(b => { }, (game, auth, bingo, selected) =>
            {
                Assert.Equal(new[] { 11 }, selected);
                Assert.Equal(SceneType.Bingo, auth.Resolve<ISceneHolder>().Scene);
                Assert.Equal(ControllerState.Running, bingo.State);
                return Task.CompletedTask;
            });

        /// <summary>
        /// The bingo session's last step: the city API answers the city's room request with a room and the room's modules,
        /// the city controller enters it and BingoRoomController opens in the "Bingo" scope that BingoModules composed: the
        /// room's modules load (the room's start flow reports the city opened) and start (the pre-game rack offers the cards).
        /// </summary>
        [Fact]
        public Task The_bingo_city_enters_the_room_the_city_api_answers_and_opens_BingoRoomController_with_its_modules()
        {
            var room = new TaskCompletionSource<global::ApiCommunication.Network.UniformResponse<BB.Features.Communication.City.Model.SelectRoomResponse>>();
            return InBingoCity(b => { }, async (game, auth, bingo, selected) =>
            {
                // The logged-in player, the room's scenes and the static data's power-ups whose icons the room's rewards
                // show (Pirate 15, Lightning 16).
                auth.Resolve<GameSession>().UserProfile.UserId = "7";
                foreach (var path in RoomScenes)
                    auth.Resolve<ContentSystem.IDymanicContentRegistrar>().RegisterContent(path, new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(Path.GetTempPath()), ""));
                auth.Resolve<BB.Features.Communication.StaticData.IStaticDataCollector>().Collect(new[] { "15", "16" }
                    .Select(id => new BB.Features.Communication.StaticData.Dto.PowerupDto { id = id, icon = "placeholder" }).ToArray());
                var opened = new List<string>();
                auth.Resolve<BB.Features.LoadingMonitoring.LoadingMonitoringEventAggregator>().LoadingFinished.Subscribe(opened.Add);
                IEnumerable<AbstractNode> Tree(AbstractNode node) => new[] { node }.Concat(node.Children.SelectMany(Tree));
                bool RackShown() => game.Children.OfType<AbstractNode>().SelectMany(Tree).OfType<AbstractTextRendererNode>()
                    .Any(n => n.Id == "title_txt" && n.TextRenderer.Text == "Select Number Of Cards");

                // The city server answers (once the city is running) with a room in the city and the modules it turns on:
                // the cards, the pre-game rack and the round summary (the room server's join is CitySessionTests' part).
                room.SetResult(new global::ApiCommunication.Network.UniformResponse<BB.Features.Communication.City.Model.SelectRoomResponse>(new BB.Features.Communication.City.Model.SelectRoomResponse
                {
                    city_id = 11, room_name = "Room n.7", accessToken = "token-1", gameType = "bingo", matchingUrl = "matching.local",
                    city_modules = Newtonsoft.Json.JsonConvert.DeserializeObject<BB.Features.Communication.Authentication.Dto.CityModuleDto>("{\"game_options\":{"
                        + "\"bingoCards\":{\"isActive\":true},\"preGameRack\":{\"isActive\":true},\"roundSummary\":{\"isActive\":true},\"roundMiniGames\":{},\"chat\":{},"
                        + "\"chef\":{},\"disconnectIndicator\":{},\"roundAnnounces\":{},\"roundEvents\":{},\"ixtalor\":{}}}"),
                }));
                await AgeGateTests.TickUntil(game, () => opened.Contains("open_city") && RackShown());

                Assert.Equal(new[] { 11 }, selected);
                Assert.Equal(11, auth.Resolve<GameSession>().GameInfo.LastPlayedBingoCityId);
                Assert.Equal(new[] { "open_city" }, opened);
                Assert.True(RackShown());
                Assert.Equal(ControllerState.Running, bingo.State);
                Assert.False(bingo.Result.IsCompleted);
            }, room.Task);
        }

        /// <summary>
        /// The top panel BingoGameController builds over the city (on its blank placeholder scenes): the player presses its
        /// credits button and the panel opens the store's command on the credits tab.
        /// </summary>
        [Fact]
        public Task In_a_bingo_city_the_top_panels_credits_button_opens_the_store_on_its_credits_tab()
        {
            var opened = new List<BB.Features.Store.Models.StoreTab>();
            return InBingoCity(b => b.RegisterInstance(Answers.Of<BB.Features.Store.Commands.IOpenStoreCommand>(("ExecuteAsync", (Func<object[], object>) (args =>
            {
                opened.Add((BB.Features.Store.Models.StoreTab) args[1]);
                return Task.FromResult<Core.IOperationResult>(null);
            })))), async (game, auth, bingo, selected) =>
            {
                IEnumerable<AbstractNode> Tree(AbstractNode node) => new[] { node }.Concat(node.Children.SelectMany(Tree));
                var credits = game.Children.OfType<AbstractNode>().SelectMany(Tree).OfType<Monosyne.Scene.V3.Widgets.AbstractButtonNode>().Single(n => n.Id == "credits");
                credits.DoClick();
                await AgeGateTests.TickUntil(game, () => opened.Count > 0);
                Assert.Equal(new[] { BB.Features.Store.Models.StoreTab.Credits }, opened);
            });
        }

        /// <summary>
        /// A round's stars played on the map to their end (not cancelled): the city's labels are released and its labels
        /// and achievements redrawn from the city's data.
        /// </summary>
        [Fact]
        public async Task A_stars_animation_that_plays_to_its_end_redraws_the_citys_labels_and_achievements()
        {
            var updated = new List<string>();
            Func<object[], object> Record(string name) => args => { updated.Add(name + " " + args[0]); return null; };
            var processor = new BB.App.Map.Processors.Animation.StarsAnimationProcessor(11, Answers.Of<BB.App.Map.Processors.IMapCitiesProgressAnimator>(),
                Answers.Of<BB.App.Map.Animations.ILockedLabelsManager>(),
                Answers.Of<BB.App.Map.Sections.IMapSectionsManager>(("UpdateCityLabels", Record("labels")), ("UpdateCityAchievements", Record("achievements"))));

            await processor.ProcessAnimationAsync(new[] { new BB.Features.Stars.Models.AnimationData { CityId = 11, Amount = 3 } }, default);

            Assert.Equal(new[] { "labels 11", "achievements 11" }, updated);
        }

        /// <summary>Starts BingoGameController on the bingo city and runs the test's part once the city has asked for a room.</summary>
        private static Task InBingoCity(Action<ContainerBuilder> register, Func<Game, IContainer, BingoGameController, List<int>, Task> run,
            Task<global::ApiCommunication.Network.UniformResponse<BB.Features.Communication.City.Model.SelectRoomResponse>> room = null) =>
            InPlayerScope(register, async (game, auth, hud, viewContext, canvas, selected) =>
            {
                var bingo = auth.Resolve<BB.Commands.ICreateControllerCommand>().CreateAndAddController<BingoGameController, BingoGameControllerParameters>(
                    hud, new BingoGameControllerParameters(new CityConnectionSettings(11, "lobby"), BingoGameMode.Multiplayer), viewContext: viewContext, canvas: canvas);
                await AgeGateTests.TickUntil(game, () => selected.Count > 0);
                await run(game, auth, bingo, selected);
            }, room);

        /// <summary>
        /// Composes the game as RootController does up to the player's scope (with the test's registrations last), starts
        /// the HUD's stand-in and runs the test's part in it with the HUD's view context and canvas (where the HUD opens a city).
        /// </summary>
        internal static async Task InPlayerScope(Action<ContainerBuilder> register, Func<Game, IContainer, ControllerBase, IViewContext, ContainerNode, List<int>, Task> open,
            Task<global::ApiCommunication.Network.UniformResponse<BB.Features.Communication.City.Model.SelectRoomResponse>> room = null)
        {
            var dir = Path.Combine(Path.GetTempPath(), "h28m-" + Guid.NewGuid().ToString("N"));
            var game = new PlatformGame(dir);
            var selected = new List<int>();
            var root = ComposeRoot(game, dir, b => { });
            {
                var config = root.Resolve<global::DynamicConfig.IDynamicConfig>();
                var configured = root.OpenScopeAndRegisterModules("Configured");
                {
                // As RootController.StartInitAsync: the configured scope's error handlers serve the root too.
                root.Update(b =>
                {
                    b.RegisterInstance(configured.Resolve<BB.Features.ErrorHandling.ISilentErrorHandler>());
                    b.RegisterInstance(configured.Resolve<BB.Features.ErrorHandling.IErrorHandler>());
                });
                // The scopes are left to the collector: a city whose room never answers keeps its loading screen half started
                // (its blank layout has no cancel button), which its scope's disposal would stop.
                var auth = configured.OpenScope("Authenticated", b =>
                {
                    b.RegisterInstance(new ServerSession("s", 1, "t", new BB.Features.OneReward.OneRewardInfo(), DateTime.UtcNow, "", false, "", "", 7));
                    b.RegisterInstance(new AuthenticatedSession(Platform.Guest, false, AuthFeatureTypes.Guest, AuthFeatureTypes.Guest,
                        false, false, false, false, false, false, false, false));
                    foreach (var module in new AuthScopeOpenedModules(config, configured.Resolve<BB.Features.LoadingMonitoring.ILoadingMonitoringProcessor[]>()).Modules)
                        module.Load(b);
                });
                {
                    // As RootController.OpenAuthScopeAsync: the scope's response collector takes the login answer first.
                    auth.Resolve<BB.Features.ErrorHandling.IErrorHandler>();
                    auth.Resolve<BB.Features.Communication.Common.RequestConveyors.IResponseDataCollector>();
                    auth.Update(b =>
                    {
                        b.RegisterInstance(new GameSession
                        {
                            Collections = new Dictionary<int, BB.Features.Models.Collections.Collection> { { 11, new BB.Features.Models.Collections.Collection(11, Array.Empty<BB.Features.Models.Collections.CollectionItem>()) }, { 90, new BB.Features.Models.Collections.Collection(90, Array.Empty<BB.Features.Models.Collections.CollectionItem>()) } },
                            UserProfile = new UserProfileModel(),
                            UserInventory = new UserInventoryModel { Coins = 100 },
                            GameInfo = new BB.Features.Models.GameInfoModel(),
                        });
                        foreach (var module in new AuthScopeUpdatedModules(config).Modules)
                            module.Load(b);
                        // The login answer's tutorial state: a player past the tutorial.
                        b.RegisterInstance(new BB.Features.Ftue.Models.FtueInfoModel(default, new BB.Features.Ftue.Models.FtueStepsContext(null, null),
                            Array.Empty<BB.Features.Ftue.Infrastructure.FtueTutorialStep>(), default));
                        // The city server, through the city API the game asks for a room.
                        b.RegisterInstance(Answers.Of<ICityApi>(("SelectAsync", (Func<object[], object>) (args =>
                        {
                            selected.Add((int) args[0]);
                            return room ?? new TaskCompletionSource<global::ApiCommunication.Network.UniformResponse<BB.Features.Communication.City.Model.SelectRoomResponse>>().Task;
                        }))));
                        register(b);
                    });
                    // The server's static data: the bingo city.
                    auth.Resolve<BB.Features.Communication.StaticData.IStaticDataCollector>().Collect(new[]
                    {
                        City(11, "paris", false), City(90, "tournament", true)
                    }, new Dictionary<string, BB.Features.Communication.StaticData.Dto.CityConfigDto>(), new[] { 11 });
                    auth.Resolve<ISessionUpdateService>();
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The HUD's popup context and canvas, which the HUD gives the games it starts.
                    var viewContext = auth.Resolve<ViewContextFactory>()(canvas, "Hud Popup");
                    var hud = auth.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    hud.Start();
                    await open(game, auth, hud, viewContext, canvas, selected);
                    Directory.Delete(dir, true);
                }
                }
            }
        }

        /// <summary>
        /// The game's root container as BingoBlitzGame composes it (AppModules and the lists the game loads, and what
        /// BingoBlitzGame.GameModule registers from the game's own objects), with the test's registrations last.
        /// </summary>
        internal static IContainer ComposeRoot(Game game, string dir, Action<ContainerBuilder> register, string config = Config)
        {
            var thread = new CurrentThreadEnvironment();
            IContainer root = new AutofacContainer();
            var builder = root.CreateBuilder();
            var paths = new BB.Assets.Paths
            {
                Game = Path.Combine(dir, "game"), Cache = Path.Combine(dir, "cache"), Logs = Path.Combine(dir, "logs"),
                CrashReports = Path.Combine(dir, "crashes"), Assets = Path.Combine(dir, "assets")
            };
            var storage = new XStorage();
            var directories = new BB.Assets.Directories(paths, storage);
            var settingsProvider = new ApplicationSetttingsProvider(new FilePerKeyValueStorage(directories.Game.Subdirectory("Settings"), new JsonObjectSerializer()));
            var applicationSettings = new ApplicationSettings(settingsProvider, new Random(1));
            var eventStream = new BB.App.EventStreaming.LateInitializeEventStreamProxy();
            var loadingMonitoring = new BB.Features.LoadingMonitoring.LoadingMonitoringEventAggregator();
            // BingoBlitzGame.CreateComposer's modules, then the lists the game loads.
            foreach (var module in new ICompositionModule[]
                {
                    new InfrastructureModule(), new BB.Features.Splash.Composition.SplashModule(), new BB.Features.AgeGate.Composition.AgeGateModule(),
                    new BB.Features.LoadingMonitoring.Composition.LoadingMonitoringBaseModule(loadingMonitoring), new BB.Features.DeviceTypeMetrics.Composition.DeviceTypeMetricsModule(),
                    new BB.Features.LoadingMonitoring.Composition.LoadingMonitoringModule(applicationSettings, eventStream, loadingMonitoring)
                }.Concat(new FrameworkModules().Modules).Concat(new BB.Features.FeaturesModules().Modules).Concat(new AppModules().Modules).Concat(new GameScopesModules().Modules))
                module.Load(builder);
            builder.RegisterInstance<Game>(game);
            builder.RegisterInstance(game.Platform);
            builder.RegisterInstance<IStorage>(storage);
            builder.RegisterInstance(new BB.SocialNetwork.OpenGraphSettings(string.Empty));
            builder.RegisterInstance(Answers.Of<Core.Network.INetworkStatusMonitor>(("Status", new Core.Network.NetworkStatus(Core.Network.NetworkConnection.Wifi))));
            // What BingoBlitzGame.GameModule registers from the game's own objects.
            var screenSettings = new BB.Assets.ScreenSettings(game.GameView.CurrentDisplayMode, 1080);
            var rootNode = new ContainerNode(game) { Id = "RootNode" };
            builder.RegisterInstance(directories);
            builder.RegisterInstance(screenSettings);
            var screenManager = new BB.Assets.ScreenManager(game, screenSettings);
            builder.RegisterInstance(screenManager);
            builder.RegisterInstance(new BB.UI.InputManager(game, rootNode, screenManager)).As<BB.UI.InputManager>().As<BB.UI.IInputEventDispatcher>();
            builder.RegisterInstance<BB.ScreenTracking.IScreenTracker>(new BB.ScreenTracking.ScreenTracker(rootNode, game.FramePulse));
            builder.RegisterInstance(applicationSettings);
            builder.RegisterInstance(new BB.Features.Splash.SplashSettings(settingsProvider));
            builder.RegisterInstance(new BB.Features.Resources.Remote.Default.DefaultResourceSettings(
                new ApplicationSetttingsProvider(new FilePerKeyValueStorage(directories.Cache.Subdirectory("RemoteResources"), new JsonObjectSerializer())),
                new BB.Features.Storage.Cache.CacheCleaner(directories.Cache)))
                .As<BB.Features.Resources.Remote.Default.DefaultResourceSettings>().As<BB.Features.Resources.Remote.Default.IDefaultResourceSettings>();
            builder.RegisterInstance(Answers.Of<BB.Features.Splash.ISplash>());
            // The game's content over its (empty) package: every scene is a blank placeholder.
            var content = new ContentSystem.DynamicContentProvider(new ContentSystem.ContentProvider(new ContentSystem.ContentHierarchy(
                new ContentSystem.ContentHierarchyBuilder(new BB.Assets.ContentBuilder(game)).Build(new Monosyne.Storage.FileStorage(paths.Assets)), null)));
            Directory.CreateDirectory(paths.Assets);
            content.RegisterContent("dynamic/bingo/city_11/background", new Monosyne.Content.HierarchicContentManager(null, new CityBackground(game)));
            foreach (var path in DownloadedScenes)
                content.RegisterContent(path, new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(paths.Assets), ""));
            builder.RegisterInstance(content).As<ContentSystem.IContentProvider>().As<ContentSystem.IDymanicContentRegistrar>();
            builder.RegisterInstance(new BB.Features.DeepLinks.Common.DeepLinksStorage());
            builder.RegisterInstance(new BB.Features.Monitoring.MonitoringEventAggregator());
            builder.RegisterInstance(game.FramePulse).Keyed(BB.Environment.Pulsers.GamePulser);
            builder.RegisterInstance(new BB.GameEventAggregator());
            builder.RegisterInstance(eventStream).As<BB.App.EventStreaming.IEventStreamLateInitializer>().As<global::EventStream.IEventStream>();
            builder.RegisterInstance<IThreadGuard>(new ThreadGuard(thread));
            foreach (var name in new[] { BB.Environment.Threads.Main, BB.Environment.Threads.Game, BB.Environment.Threads.Loading })
                builder.RegisterInstance<IThreadEnvironment>(thread).Keyed(name);
            builder.RegisterInstance(global::DynamicConfig.DynamicConfigFactory.CreateConfig(new DynamicConfigTokenizer.YML.YmlDynamicConfigTokenizer(),
                new MemoryStream(Encoding.UTF8.GetBytes(config)))).As<global::DynamicConfig.IDynamicConfig>();
            foreach (var type in PlatformServices)
                builder.RegisterInstance(typeof(Answers).GetMethod(nameof(Answers.Of)).MakeGenericMethod(type).Invoke(null, new object[] { Array.Empty<(string, object)>() })).As(type);
            register(builder);
            builder.Build();
            return root;
        }
    }
}
