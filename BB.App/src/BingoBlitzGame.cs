/*
 * Runs the game. It builds the scene root, settings, screen, content and input once. It then
 * repeatedly builds a dependency container from composition modules, runs a RootController on it
 * and tears the container down when that controller finishes. OnInitialize does the one-time setup
 * in a fixed order, because later steps read fields that earlier ones set: settings before the
 * cache and version checks, screen before content, and the screen manager before input.
 * CreateAndRunGame shows a splash, waits two frames, composes the container (GameModule hands it
 * the game's own objects), updates settings and starts the RootController. Restart waits for that
 * controller's result and then either terminates or rebuilds settings, content and container for
 * the next run.
 */
using BB.Assets;
using BB.Crashes;
using BB.Device;
using BB.Environment;
using BB.Features.Communication.Authentication;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.DeepLinks.Common;
using BB.Features.DeviceTypeMetrics;
using BB.Features.DeviceTypeMetrics.Composition;
using BB.Features.LoadingMonitoring;
using BB.Features.LoadingMonitoring.Composition;
using BB.Features.Monitoring;
using BB.Features.Restart;
using BB.Features.Resources.Remote.Default;
using BB.Features.Settings;
using BB.Features.Splash;
using BB.Features.Storage.Cache;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using BB.UI;
using BB.Utils;
using Core;
using Core.Network;
using Core.Settings;
using Core.Storage;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Display;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Graphics;
using Monosyne.Graphics.States;
using Monosyne.Input;
using Monosyne.Memory;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Storage;
using Monosyne.Threading;
using Monosyne.Utils;
using Monosyne.Zip;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BB.Controllers;
using BB.Features.AgeGate.Composition;
using BB.App.EventStreaming;
using BB.Features;
using BB.Features.Splash.Composition;
using Core.Utils;
using Core.Events;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne.DataBlocks;
using Monosyne.Zip.Linq;
using XLog;

namespace BB.App
{
    public class BingoBlitzGame : GameV3
    {
        /// <summary>
        /// Scaling factor for InstrumentScopeRegistered: the container build time is reported per
        /// this many registrations.
        /// </summary>
        private const int MeasuredRegistrationsCount = 1000;

        /// <summary>
        /// Composed right after the built-in modules in CreateComposer, while _modules follow in
        /// ComposeApplication. Both sets are composed again into a new container on every run.
        /// </summary>
        private readonly IEnumerable<ICompositionModule> _initialModules;
        private readonly IEnumerable<ICompositionModule> _modules;
        private readonly Directories _directories;
        private readonly ICrashInfoProvider _crashInfoProvider;
        private readonly GamePlatformSettings _gamePlatformSettings;

        /// <summary>
        /// The game raises its launch, pause, resume and close events here, and GameModule
        /// registers it so composed classes can subscribe.
        /// </summary>
        private readonly GameEventAggregator _gameEventAggregator;
        /// <summary>
        /// Lives across runs: Restart only clears its AddDeepLink handlers, and it is disposed in
        /// Dispose.
        /// </summary>
        private readonly DeepLinksStorage _deepLinksStorage;
        /// <summary>
        /// Set by Start on each run; Restart disposes the previous controller before the next one
        /// is built.
        /// </summary>
        internal RootController RootController { get; private set; }
        /// <summary>
        /// Replaced on each run: Restart disposes it and nulls it, then InitializeContent creates a
        /// new one.
        /// </summary>
        private IContentProvider _contentProvider;

        private ContainerNode _rootNode;
        private RenderStatesNode _gameNode;
        private ScreenSettings _screenSettings;
        private ScreenManager _screenManager;
        private InputManager _inputManager;

        /// <summary>
        /// The same object as _contentProvider, seen through its registration interface.
        /// </summary>
        private IDymanicContentRegistrar _dynamicContentRegistrar;
        /// <summary>
        /// Taken from LateInitializeEventStreamProvider at the start of OnInitialize, so events can
        /// be sent before InitializeEventStreamService runs in CreateAndRunGame.
        /// </summary>
        private LateInitializeEventStreamProxy _eventStream;

        private ApplicationSetttingsProvider _appSettingsProvider;
        private ApplicationSettings _appSettings;
        private SplashSettings _splashSettings;
        private DefaultResourceSettings _defaultResourceSettings;
        private ISplash _splash;

        private IScreenTracker _screenTracker;
        private IScreenInfo _screenInfo;

        /// <summary>
        /// Time since app start at which OnInitialize began. It is sent with GAME_INIT and later
        /// handed to loading monitoring as its starting point.
        /// </summary>
        private TimeSpan _gameInitEventTime;
        private CacheCleaner _cacheCleaner;
        private MonitoringEventAggregator _monitoringEventAggregator;

        /// <summary>
        /// Created in OnInitialize for the platform's game thread environment, before GameModule
        /// registers it.
        /// </summary>
        public IThreadGuard ThreadGuard { get; private set; }

        /// <summary>
        /// Raised once, at the end of OnInitialize, when the first run has only been scheduled; its
        /// container is built two frames later.
        /// </summary>
        public event Action<BingoBlitzGame> Initialized = delegate { };
        /// <summary>
        /// Raised on every run after all modules are composed and before settings, services and the
        /// RootController are started.
        /// </summary>
        public event Action<BingoBlitzGame, ContainerNode, Composer> Creating = delegate { };
        /// <summary>
        /// Raised on every run once the RootController has started.
        /// </summary>
        public event Action<BingoBlitzGame> Created = delegate { };
        public readonly EventSource<BingoBlitzGame> DestroyActivityRequested = new EventSource<BingoBlitzGame>();

        public readonly DeepLinksDispatcher DeepLinksDispatcher;

        public BingoBlitzGame(
            IPlatform platform,
            IEnumerable<ICompositionModule> initialModules,
            IEnumerable<ICompositionModule> modules,
            Directories directories,
            ICrashInfoProvider crashInfoProvider,
            GamePlatformSettings gamePlatformSettings = null) : base(platform)
        {
            _initialModules = initialModules;
            _modules = modules;
            _directories = directories;
            _crashInfoProvider = crashInfoProvider;
            // A null argument falls back to a splash path inside the package.
            _gamePlatformSettings = gamePlatformSettings ?? GetDefaultGamePlatformSettings();

            _gameEventAggregator = new GameEventAggregator();
            _deepLinksStorage = new DeepLinksStorage();

            DeepLinksDispatcher = new DeepLinksDispatcher(_deepLinksStorage);

            // Each new game instance increments the shared instance counter and restarts the auth
            // session counter at zero.
            LaunchSession.GameInstanceIndex++;
            LaunchSession.AuthSessionIndex = 0;
        }

        public Ioc.IContainer Container { get; private set; }

        private GamePlatformSettings GetDefaultGamePlatformSettings()
        {
            return new GamePlatformSettings("builtin/splash");
        }

        /// <summary>
        /// Needs _rootNode and _screenManager, so it can only run after InitializeScreen.
        /// </summary>
        public void InitializeInput()
        {
            _inputManager = new InputManager(this, _rootNode, _screenManager);
            _inputManager.Initialize();
        }

        protected override void OnInitialize()
        {
            _eventStream = LateInitializeEventStreamProvider.EventStream;

            // Captured first, so the GAME_INIT time measures start-up up to this point and not the
            // setup below.
            _gameInitEventTime = Time.SinceAppStart;
            _monitoringEventAggregator = new MonitoringEventAggregator();
            _monitoringEventAggregator.EventFired.Raise("GAME_INIT");
            _eventStream.SendAsync(GeneratedEvents.GAME_INIT((float)_gameInitEventTime.TotalSeconds));

            // Not awaited (async void): the crash check finishes later and sends its own event,
            // and initialization goes on without it.
            ReportIfLastSessionCrashed();

            _gameEventAggregator.GameLaunched.Raise();

            ThreadGuard = new ThreadGuard(Platform.GameThreadEnvironment);

            _rootNode = new ContainerNode(this) { Id = "RootNode" };

            _gameNode = new RenderStatesNode(this) { Id = "GameNode" };
            // Nodes under the game node draw with vertex colours, alpha blending and the clamped,
            // linearly filtered sampler below unless they set their own states.
            _gameNode.RenderStates.Effect = new VertexColor(RenderSupport);
            _gameNode.RenderStates.BlendState = RenderSupport.BlendStatesManager.AlphaBlend;

            // The negative MipLodBias shifts sampling toward the more detailed mip level.
            var samplerState = new SamplerDescription
            {
                AddressModeU = TextureAddressMode.Clamp,
                AddressModeV = TextureAddressMode.Clamp,
                MinFilter = TextureFilter.Linear,
                MagFilter = TextureFilter.Linear,
                MipLodBias = -1.0f
            };

            _gameNode.RenderStates.SamplerState = RenderSupport.SamplerStatesManager.GetResource(ref samplerState);

            _rootNode.AddChild(_gameNode);

            // Only the root node is a game component; the game node and everything the controllers
            // draw hang beneath it.
            AddComponent(_rootNode);

            // Must come before ReportIfCacheRemoved, the splash settings and HandleVersionChange,
            // which all read _appSettings or _appSettingsProvider.
            CreateAppSettings();

            // Runs before InitializeSettings increments LaunchCount, so it sees only the launches
            // before this one.
            ReportIfCacheRemoved();

            _splashSettings = new SplashSettings(_appSettingsProvider);

            // Created before the default resource settings, which take it, and before
            // HandleResolutionChange uses it.
            _cacheCleaner = new CacheCleaner(_directories.Cache);

            _defaultResourceSettings = CreateDefaultResourceSettings();

            // Can switch off extracted resources before InitializeContent decides which content
            // hierarchy to build.
            HandleVersionChange();

            ExecuteWithPackageArchive(packageArchive =>
            {
                // This must be called first, because game will be constructed using resources that include scaling factors
                InitializeScreen(packageArchive);

                // Detect resolution change and clear cache if it has changed
                HandleResolutionChange();

                // Content should be build after screen is initialized.
                InitializeContent(packageArchive);
            });

            // Follows screens through the root node's frame pulse; GameModule registers the
            // tracker for the composed classes.
            InitializeScreenTracker();

            // Input should NOT be initialized before the splash,
            // because all input is blocked by a filter and unlocked,
            // when splash is ready to proceed to the next screen.
            InitializeInput();

            // The first run uses RestartMode.None; later runs are started by Restart with the mode
            // the RootController returned.
            CreateAndRunGame(RestartMode.None);

            Initialized(this);
        }

        /// <summary>
        /// Checks whether mapHash exists and changed from currently presented,
        /// and disables resource extraction in such case.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void HandleDefaultMapChange(Monosyne.Zip.ZipArchive packageArchive)
        {
            // Proceed only if extracted assets are enabled and used
            if (!_defaultResourceSettings.ExtractionEnabled || !_defaultResourceSettings.UseExtracted)
            {
                return;
            }

            // Getting hash of the built-in map
            byte[] hash;
            const string mapFilename = "assetMap.json";
            using (var mapStream = packageArchive.OpenStream(mapFilename))
            using (var md5 = MD5.Create())
            {
                hash = md5.ComputeHash(mapStream);
            }

            // Comparing if build was changed
            var lastMapHash = _defaultResourceSettings.MapHash;
            var currentMapHash = BitConverter.ToString(hash).Replace("-", string.Empty);
            _defaultResourceSettings.MapHash = currentMapHash;

            if (!lastMapHash.Equals(string.Empty, StringComparison.Ordinal) && !lastMapHash.Equals(currentMapHash, StringComparison.Ordinal))
            {
                _defaultResourceSettings.UseExtracted = false;
            }
        }

        private void HandleVersionChange()
        {
            // When the last launched version stored in settings differs from the build's own
            // version string, resources extracted by an earlier build stop being used.
            // InitializeContent then reads from package.zip instead. InitializeSettings stores the
            // new version later.
            if (!"4.66.1".Equals(_appSettings.LaunchedVersion.Value, StringComparison.Ordinal) &&
                _defaultResourceSettings.UseExtracted)
            {
                _defaultResourceSettings.UseExtracted = false;
            }
        }

        private void HandleResolutionChange()
        {
            // The stored height is the one InitializeSettings saved on the previous launch. For
            // example, a stored 720 against a package height of 1080 clears the cache.
            if (_appSettings.ResolutionHeight.Value != _screenSettings.ResolutionHeight)
            {
                _cacheCleaner.CleanCache();
            }
        }

        private void CreateAndRunGame(RestartMode restartMode)
        {
            // The splash is shown first, and the heavy work is pushed two frames out so the splash
            // is on screen before building the container blocks the frame.
            ShowSplash();
            this.ExecuteOnNextFrame(() =>
            {
                //skip splash drawing (clear buffer) in one frame
                this.ExecuteOnNextFrame(() =>
                {
                    var stopwatch = Stopwatch.StartNew();

                    // A new container on every run; Restart disposes the previous one.
                    Container = IocContainerCreator.Create();
                    Log.Info("Using " + Container.GetType().Name);

                    Composer composer;
                    // The measured time covers creating the composer and composing every module.
                    // When the scope ends, InstrumentScopeRegistered turns it into a
                    // per-thousand-registrations figure.
                    using (MeasurementHelper.Measure(InstrumentScopeRegistered))
                    {
                        composer = CreateComposer();
                        ComposeApplication(composer);
                    }

                    // Subscribers receive the finished composer before anything below resolves
                    // from the container.
                    Creating(this, _rootNode, composer);

                    Log.Info("Container built in: " + stopwatch.Elapsed);

                    // Runs before the RootController starts, so version counters, launch counts
                    // and the new resolution are stored by the time the run begins.
                    InitializeSettings();
                    ConfigureProxy();
                    InitializeEventStreamService();
                    // Throws if registration fails; nothing here catches it, so the run stops with
                    // UseExtracted already switched off.
                    RegisterDefaultResources();
                    InitializeLoadingMonitoring();

                    InitializePadding();

                    Start(restartMode);

                    Created(this);

                    // Back is handled on key release only and routed to HandleBackButton.
                    _rootNode.EventFilters.Add(new KeyEventFilter(e =>
                            e.KeyCode == Keys.Back && e.State == KeyState.Released,
                        HandleBackButton));
                });
            });
        }

        protected override void OnTerminate()
        {
            Log.Info("OnTerminate");
            // Pause, resume and close are passed on as events, so composed classes can react
            // without depending on the game.
            _gameEventAggregator.GameClosed.Raise();
        }

        protected override void OnPause()
        {
            Log.Info("OnPause");
            _gameEventAggregator.GamePaused.Raise();
        }

        protected override void OnResume()
        {
            Log.Info("OnResume");
            _gameEventAggregator.GameResumed.Raise();
        }

        protected override void Dispose(bool disposing)
        {
            // Release order: the padding handler first, then the running controller is stopped
            // before the container that built it is disposed, then the objects the game made
            // itself, which GameModule registered as externally owned.
            if (disposing)
            {
                if (_screenInfo != null)
                {
                    _screenInfo.PaddingChanged -= OnPaddingChanged;
                }

                if(RootController != null)
                {
                    RootController.Stop();
                    RootController.Dispose();
                }

                Container.DisposeIfNotNull();

                _deepLinksStorage.Dispose();

                _contentProvider.DisposeIfNotNull();

                _inputManager.DisposeIfNotNull();
                _screenManager.DisposeIfNotNull();
                _screenTracker.DisposeIfNotNull();

                _defaultResourceSettings.DisposeIfNotNull();
            }

            base.Dispose(disposing);
        }

        protected override void OnRenderFrame(RenderContext renderContext)
        {
            // Always clear the back buffer to black for seamless look
            renderContext.DeviceContext.Clear(ClearPlane.All, Color.Black);

            base.OnRenderFrame(renderContext);
        }

        /// <summary>
        /// Keeps ScreenAlignmentNode's static default padding in step with the screen info. It is
        /// subscribed in InitializePadding and unsubscribed in Restart or Dispose.
        /// </summary>
        private void OnPaddingChanged()
        {
            ScreenAlignmentNode.DefaultPadding = _screenInfo.Padding;
        }

        /// <summary>
        /// Example: 40 ms to compose 2,000 registrations is reported as 40 × 1000 / 2000 = 20 ms.
        /// Math.Max keeps a container with no registrations from dividing by zero.
        /// </summary>
        private void InstrumentScopeRegistered(TimeSpan elapsed)
        {
            var registrationsCount = Math.Max(1, Container.RegistrationsCount());
            var performanceCollector = Container.Resolve<IOperationsPerformanceCollector>();
            performanceCollector.CollectRootScopeRegistered(elapsed.TotalMilliseconds * (double)MeasuredRegistrationsCount / registrationsCount);
        }

        /// <summary>
        /// The design resolution height is the first line of the resolution file in the package;
        /// for example, a line " 1080 " gives 1080. Any failure, such as a missing file, an empty
        /// file or a non-number, is rethrown as a ContentException.
        /// </summary>
        private void InitializeScreen(Monosyne.Zip.ZipArchive packageArchive)
        {
            int resolutionHeight;

            try
            {
                using (var stream = packageArchive.OpenStream("resolution/scene.resolution"))
                using (var reader = new StreamReader(stream))
                {
                    resolutionHeight = int.Parse(reader.ReadLine().Trim());
                }
            }
            catch (Exception e)
            {
                throw new ContentException("Unable to determine resource coordinate system. Check \"scene.resolution\" file Assets root", e);
            }

            // The screen settings pair the device's current display mode with that height, and the
            // screen manager is built from them.
            _screenSettings = new ScreenSettings(GameView.CurrentDisplayMode, resolutionHeight);
            _screenManager = new ScreenManager(this, _screenSettings);
        }

        private void InitializeScreenTracker()
        {
            _screenTracker = new ScreenTracker(_rootNode, _rootNode.GetFramePulse());
        }

        private void InitializeContent(Monosyne.Zip.ZipArchive packageArchive)
        {
            Log.Info("Building content manager hierarchy...");
            var contentBuilder = new ContentBuilder(this);

            // Extracted resources are read from the cache directory; otherwise content is read
            // directly out of package.zip.
            var hierarchyBuilder = _defaultResourceSettings.UseExtracted
                ? BuildHierarchyForExtractedResources(contentBuilder)
                : BuildHierarchyForNonExtractedResources(contentBuilder, packageArchive);

            Log.Info("Building content manager hierarchy... OK");

            // One DynamicContentProvider serves as both the content provider and the dynamic
            // content registrar.
            var dynamicContentProvider = new DynamicContentProvider(new ContentProvider(hierarchyBuilder));
            _contentProvider = dynamicContentProvider;
            _dynamicContentRegistrar = dynamicContentProvider;
        }

        private static ContentHierarchy BuildHierarchyForNonExtractedResources(IContentBuilder contentBuilder, Monosyne.Zip.ZipArchive packageArchive)
        {
            Log.Info("Building hierarchy for non-extracted resources...");

            // The hierarchy reads from the archive's "assets" folder through this storage, and the
            // storage's disposal is handed to the ContentHierarchy.
            var packageStorage = new ZipStorage(packageArchive, "assets");

            return new ContentHierarchy(new ContentHierarchyBuilder(contentBuilder).Build(packageStorage),
                    packageStorage.Dispose);
        }

        private ContentHierarchy BuildHierarchyForExtractedResources(IContentBuilder contentBuilder)
        {
            Log.Info("Building hierarchy for extracted resources...");


            // Extracted packages are read from the cache's RemoteResources/Packages directory.
            var assetStorage = new RootPackageStorage(
                _directories.Cache
                    .Subdirectory("RemoteResources")
                    .Subdirectory("Packages"));

            return new ContentHierarchy(new ContentHierarchyBuilder(contentBuilder).Build(assetStorage));
        }

        private void RegisterDefaultResources()
        {
            // Does nothing when content is read from the package.
            if (_defaultResourceSettings.UseExtracted)
            {
                using (StopwatchHelper.Profile("Registering default resources"))
                {
                    try
                    {
                        Container.Resolve<IDefaultResourceRegistrar>().Register();
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error registering default resources", e);
                        // Switching extracted use off before rethrowing makes the next content
                        // build read from the package.
                        _defaultResourceSettings.UseExtracted = false;
                        throw;
                    }

                    Log.Info("Registered default resources");
                }
            }
        }

        private void InitializeSettings()
        {
            var deviceInfo = Container.Resolve<IDeviceInfo>();

            // A client version that differs from the last launch resets the per-version state. For
            // example, a version launch count of 5 becomes 0 here and 1 below, and the
            // resource-map and static-data flags and hash are cleared.
            if (!deviceInfo.ClientVersion.Equals(_appSettings.LaunchedVersion.Value))
            {
                _appSettings.VersionLaunchCount.Value = 0;
                _appSettings.ResourceMapDownloadedForVersion.Value = false;
                _appSettings.StaticDataVerifiedForVersion.Value = false;
                _appSettings.CurrentVersionStaticDataProtocolHash.Value = string.Empty;
            }

            // LaunchCount counts every launch and is never reset. The stored height is what
            // HandleResolutionChange compares against next time.
            _appSettings.LaunchCount.Value++;
            _appSettings.VersionLaunchCount.Value++;
            _appSettings.LaunchedVersion.Value = deviceInfo.ClientVersion;
            _appSettings.ResourceFormat.Value = deviceInfo.ResourceFormat;
            _appSettings.ResolutionHeight.Value = _screenSettings.ResolutionHeight;
        }

        private void ConfigureProxy()
        {
            var proxyConfigurator = Container.Resolve<IProxyConfigurator>();

            // The system proxy is turned on only where the configurator reports that proxies are
            // supported.
            if (proxyConfigurator.IsProxySupported)
            {
                proxyConfigurator.UseSystemProxy();
            }
        }

        private void InitializeEventStreamService()
        {
            Container.Resolve<IEventStreamService>()
                .Initialize();
        }

        private void InitializeLoadingMonitoring()
        {
            Container.Resolve<ILoadingMonitoringInitializer>()
                .Initialize(_gameInitEventTime);
        }

        private void InitializePadding()
        {
            // Applies the current padding at once, then keeps it current through OnPaddingChanged.
            _screenInfo = Container.Resolve<IScreenInfo>();
            ScreenAlignmentNode.DefaultPadding = _screenInfo.Padding;
            _screenInfo.PaddingChanged += OnPaddingChanged;
        }

        private void Start(RestartMode restartMode)
        {
            // The RootController is built by the container's controller factory and drawn on the
            // game node.
            var factory = Container.Resolve<IControllerFactory>();
            RootController = factory.CreateEx<RootController, RootController.Parameters>(
                new RootController.Parameters(restartMode))
                .WithCanvas(_gameNode)
                .Build();
            RootController.Start();

            // Not awaited: Restart is async void and returns at its first await, so Start returns
            // while the controller runs.
            Restart(RootController);
        }

        private async void Restart(RootController controller)
        {
            // The controller's result decides what follows: Terminate ends the game, and any other
            // mode starts a new run with that mode.
            var restartMode = await controller.Result;

            controller.Dispose();

            // Tear-down removes the current run's deep link handlers, padding subscription,
            // container and content provider. The screen, input, splash and resource settings, and
            // deep link storage are kept.
            _deepLinksStorage.AddDeepLink.Clear();
            _screenInfo.PaddingChanged -= OnPaddingChanged;
            Container.Dispose();
            _contentProvider.Dispose();
            _contentProvider = null;

            if (restartMode == RestartMode.Terminate)
            {
                Terminate();
            }
            else
            {
                // Settings are read again from storage, and content is rebuilt from a newly opened
                // package before the next container registers them.
                CreateAppSettings();

                ExecuteWithPackageArchive(InitializeContent);
                CreateAndRunGame(restartMode);
            }
        }

        private void CreateAppSettings()
        {
            // Settings are stored one file per key in the game's Settings directory, serialized as
            // JSON.
            _appSettingsProvider = CreateSettingsProvider(_directories.Game.Subdirectory("Settings"));
            _appSettings = new ApplicationSettings(_appSettingsProvider, Random);
        }

        private void ShowSplash()
        {
            // The splash is built with whatever content provider exists at that moment; GameModule
            // later registers this same splash for the composed classes.
            _splash = new DefaultSplash(_gameNode, 
                _screenSettings,
                _appSettings,
                _splashSettings,
                _defaultResourceSettings,
                _directories.Cache,
                _contentProvider,
                _dynamicContentRegistrar,
                _gamePlatformSettings.DefaultSplashPath);
            _splash.Show();

            // Logs the time at which the first frame with the splash has been drawn.
            GameExtensions.ExecuteOnNextFrame(this, () =>
            {
                Log.Info("First splash frame drawn after: " + Time.SinceAppStart);
            });
        }

        /// <summary>
        /// Built-in modules come first, then _initialModules. Both loading monitoring modules get
        /// the same event aggregator, so they share its events.
        /// </summary>
        private Composer CreateComposer()
        {
            var composer = new Composer(Container);
            var loadingMonitoringEventSource = new LoadingMonitoringEventAggregator();
            composer.Compose(new ICompositionModule[]
                {
                    new GameModule(this),
                    new InfrastructureModule(),
                    new SplashModule(),
                    new AgeGateModule(),
                    new LoadingMonitoringBaseModule(loadingMonitoringEventSource),
                    new DeviceTypeMetricsModule(),
                    new LoadingMonitoringModule(_appSettings, _eventStream, loadingMonitoringEventSource),
                }
                .Concat(_initialModules));

            return composer;
        }

        private void ComposeApplication(Composer composer)
        {
            // _modules are composed last, after the built-in and initial modules.
            composer.Compose(_modules);
        }

        private sealed class GameModule : ICompositionModule
        {
            private readonly BingoBlitzGame _bingoBlitzGame;

            public GameModule(BingoBlitzGame bingoBlitzGame)
            {
                _bingoBlitzGame = bingoBlitzGame;
            }

            /// <summary>
            /// Registers what the game itself creates and what the composed controllers take but no
            /// module registers. The game disposes these objects itself, so the container does not own
            /// them; a restart composes a new container with the objects of the new run.
            /// </summary>
            public void Load(ContainerBuilder builder)
            {
                var game = _bingoBlitzGame;
                // Registered only as the Game base type.
                builder.RegisterInstance(game).As<Game>().ExternallyOwned();
                builder.RegisterInstance(game.Platform).ExternallyOwned();
                builder.RegisterInstance(game.ThreadGuard).ExternallyOwned();
                // The named threads the composed classes take (BB.Environment.Threads): the platform's main and game
                // threads; loading is given the game thread's environment, as no thread of the game's is named for it.
                builder.RegisterInstance<IThreadEnvironment>(game.Platform.MainThreadEnvironment).Keyed(Threads.Main).ExternallyOwned();
                builder.RegisterInstance<IThreadEnvironment>(game.Platform.GameThreadEnvironment).Keyed(Threads.Game).ExternallyOwned();
                builder.RegisterInstance<IThreadEnvironment>(game.Platform.GameThreadEnvironment).Keyed(Threads.Loading).ExternallyOwned();
                // The game's frame pulse, under the name the composed classes take it by ("FramePulse").
                builder.RegisterInstance<IFramePulse>(game.FramePulse).Keyed(nameof(FramePulse)).ExternallyOwned();
                // These fields are read when the container is built, so each run registers the
                // content provider and splash created for that run.
                builder.RegisterInstance(game._contentProvider).ExternallyOwned();
                builder.RegisterInstance(game._dynamicContentRegistrar).ExternallyOwned();
                builder.RegisterInstance(game._screenSettings).ExternallyOwned();
                builder.RegisterInstance(game._screenManager).ExternallyOwned();
                builder.RegisterInstance(game._inputManager).As<InputManager>().As<IInputEventDispatcher>().ExternallyOwned();
                // The input's gestures, which the views and the slots' tooltips take as the touch translator.
                builder.RegisterInstance<AbstractTouchTranslator>(game._inputManager.GesturesTranslator).ExternallyOwned();
                builder.RegisterInstance(game._screenTracker).ExternallyOwned();
                builder.RegisterInstance(game._appSettings).ExternallyOwned();
                builder.RegisterInstance(game._splashSettings).ExternallyOwned();
                builder.RegisterInstance(game._defaultResourceSettings).As<DefaultResourceSettings>().As<IDefaultResourceSettings>().ExternallyOwned();
                builder.RegisterInstance(game._splash).ExternallyOwned();
                builder.RegisterInstance(game._gameEventAggregator).ExternallyOwned();
                builder.RegisterInstance(game._deepLinksStorage).ExternallyOwned();
                builder.RegisterInstance(game._monitoringEventAggregator).ExternallyOwned();
                // The game's event stream is the stream the composed classes send to (LoadingMonitoringModule,
                // composed after this module, decorates it when loading monitoring is on).
                builder.RegisterInstance(game._eventStream).As<IEventStreamLateInitializer>().As<IEventStream>().ExternallyOwned();
            }
        }

        /// <summary>
        /// Acts only while the game is running. The navigation stack gets the first chance to
        /// consume Back. If nothing was cancelled, the exit prompt is shown, and on confirmation
        /// Terminate is queued on the main thread rather than called here.
        /// </summary>
        private async void HandleBackButton()
        {
            if (GameState == GameState.Running)
            {
                var handledByNavigation = Container.Resolve<NavigationStack>().CancelLast();
                if (!handledByNavigation)
                {
                    var applicationExit = Container.Resolve<IApplicationExit>();
                    var exiting = await applicationExit.PromptExitAsync();
                    if (exiting)
                    {
                        //roottask should wait while the controllers complete terminating process
                        //and only then destroy game instance
                        _ = Platform.MainThreadEnvironment.MarshalAsync(Terminate);
                    }
                }
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("BingoBlitzGame");

        private async void ReportIfLastSessionCrashed()
        {
            if (await _crashInfoProvider.HasCrashedInLastSessionAsync())
            {
                _eventStream.SendAsync(GeneratedEvents.CRASH_IN_LAST_SESSION());
            }
        }

        private Monosyne.Zip.ZipArchive InitializePackageArchive()
        {
            // A missing package.zip stops start-up, since the screen and content are both built
            // from it.
            if (!Platform.FileSystem.AssetStorage.StreamExists("package.zip"))
            {
                throw new AppException("Couldn't find 'package.zip' with game assets in storage.");
            }

            return Platform.FileSystem.AssetStorage.CreateZipArchive("package.zip");
        }

        /// <summary>
        /// When extracted resources are in use, the archive is disposed once the action finishes.
        /// Otherwise it stays open, because the non-extracted content hierarchy keeps reading from
        /// it. If opening the archive throws, packageArchive is still null when the finally block
        /// runs.
        /// </summary>
        private void ExecuteWithPackageArchive(Action<Monosyne.Zip.ZipArchive> action)
        {
            Monosyne.Zip.ZipArchive packageArchive = null;
            try
            {
                packageArchive = InitializePackageArchive();
                action(packageArchive);
            }
            finally
            {
                if (_defaultResourceSettings.UseExtracted)
                {
                    packageArchive.DisposeIfNotNull();
                }
            }
        }

        private DefaultResourceSettings CreateDefaultResourceSettings()
        {
            // Stored in the cache's RemoteResources directory and given the cache cleaner; the log
            // line shows whether extraction is enabled and used.
            var resourcesDirectory = _directories.Cache
                .Subdirectory("RemoteResources");
            var settingsProvider = CreateSettingsProvider(resourcesDirectory);
            var defaultResourceSettings = new DefaultResourceSettings(settingsProvider, _cacheCleaner);
            Log.InfoFormat("{0}: {1} = {2}, {3} = {4}", nameof(DefaultResourceSettings),
                nameof(defaultResourceSettings.ExtractionEnabled), defaultResourceSettings.ExtractionEnabled,
                nameof(defaultResourceSettings.UseExtracted), defaultResourceSettings.UseExtracted);

            return defaultResourceSettings;
        }

        private static ApplicationSetttingsProvider CreateSettingsProvider(Core.Storage.IDirectory directory)
        {
            var serializer = new JsonObjectSerializer();
            var keyValueStorage = new FilePerKeyValueStorage(directory, serializer);
            return new ApplicationSetttingsProvider(keyValueStorage);
        }

        private void ReportIfCacheRemoved()
        {
            // A LaunchCount above zero means an earlier launch was recorded. In that case a
            // missing or empty cache directory is reported as CACHE_REMOVED.
            if (_appSettings.LaunchCount.Value > 0)
            {
                if (!_directories.Cache.Exists || _directories.Cache.IsEmpty())
                {
                    _eventStream.SendAsync(GeneratedEvents.CACHE_REMOVED());
                }
            }
        }
    }
}
