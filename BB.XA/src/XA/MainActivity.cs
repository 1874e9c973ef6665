/*
 * Hosts the game inside an Android activity. Each lifecycle callback first runs the base
 * implementation and then raises a matching event, so other components can follow the activity
 * without subclassing it. CreateGame builds the game from the bootstrapper and subclass modules
 * plus the directories prepared by the application, and subscribes to its initialization and
 * destroy requests. The launch intent, once the game has initialized, and later intents from
 * OnNewIntent are each flattened with their extras into one URI string and dispatched to the
 * game's deep-link dispatcher on the game's context. Subclasses supply the module lists and may
 * override the platform settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using BB.App;
using BB.App.Composition;
using BB.Features.Composition.Infra;
using Core.App;
using Core.Utils;
using Core.Http;
using Core.Storage;
using Facebook.XA;
using InAppPurchases.Android.Common;
using BB.Crashes;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Platform.Android;
using Java.Lang;
using Monosyne.Platform;
using Exception = System.Exception;

namespace BB.XA
{
    public abstract class MainActivity : AndroidActivity, IActivityLifecycle, InAppPurchases.Android.Common.IActivity, Core.App.IActivity
    {
        /// <summary>
        /// Shared by all instances; each new activity takes the next value, so log lines from an
        /// old and a recreated activity can be told apart, e.g. #0 then #1.
        /// </summary>
        private static int _activityIndexCounter = 0;

        protected static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(MainActivity));
        protected int ActivityIndex = _activityIndexCounter++;
        protected BingoBlitzGame Game;
        protected abstract IEnumerable<ICompositionModule> PlatformModules { get; }
        protected abstract IEnumerable<ICompositionModule> InitialModules { get; }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action<Bundle> Created = delegate {};
        public event Action Started = delegate {};
        public event Action Resumed = delegate {};
        public event Action Paused = delegate {};
        public event Action Stopped = delegate {};
        public event Action Destroyed = delegate {};
        public event Action<int, Result, Intent> Resulted = delegate {};
        public event Action<int, string[], Permission[]> RequestPermissionsResulted = delegate {};
        public event Action<Bundle> StateSaved = delegate {};
        public event Action<Intent> HandleIntentRequested = delegate { };
        public Activity Activity => this;

        #region Activity Callbacks

        protected override void OnCreate(Bundle bundle)
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnCreate)}");
            // Recorded before base.OnCreate, so anything the base call triggers already sees the
            // start time.
            Time.AppStartTime = DateTime.Now;
            base.OnCreate(bundle);
            Created(bundle);
        }

        protected override void OnStart()
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnStart)}");
            base.OnStart();
            Started();
        }

        protected override void OnResume()
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnResume)}");
            base.OnResume();
            Resumed();
        }

        protected override void OnPause()
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnPause)}");
            base.OnPause();
            // The two extra log lines bracket the base call and the handlers, showing which of
            // them a long pause is spent in.
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnPause)}: base.OnPause() completed.");
            Paused();
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnPause)}: {nameof(Paused)}() completed.");
        }

        protected override void OnStop()
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnStop)}");
            base.OnStop();
            Stopped();
        }

        protected override void OnDestroy()
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnDestroy)}");
            base.OnDestroy();
            Destroyed();
            // Flushed after Destroyed so messages written by the destroy handlers reach the log.
            XLog.LogManager.Default.Flush();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            StateSaved(outState);
        }

        protected override void OnNewIntent(Intent intent)
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnNewIntent)}");
            base.OnNewIntent(intent);

            // Subscribers see the raw intent before the game dispatches its deep link.
            HandleIntentRequested(intent);
            HandleIntent(intent);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnActivityResult)}(" +
                     $"int {nameof(requestCode)} = {requestCode}, " +
                     $"Result {nameof(resultCode)} = {resultCode}, " +
                     $"Intent {nameof(data)} = {data.ToDebugString()})");
            base.OnActivityResult(requestCode, resultCode, data);
            Resulted(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Log.Info($"{nameof(MainActivity)}#{ActivityIndex}.{nameof(OnRequestPermissionsResult)}(" +
                     $"int {nameof(requestCode)} = {requestCode}, " +
                     $"string[] {nameof(permissions)} = {permissions}, " +
                     $"Permission[] {nameof(grantResults)} = {grantResults})");
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            RequestPermissionsResulted(requestCode, permissions, grantResults);
        }

        #endregion

        public override AndroidPlatformOptions CreatePlatformOptions()
        {
            var capabilities = new GraphicsDeviceCapabilities();
            var platformOptions = new AndroidPlatformOptions()
            {
                SoundSources = 13,
                CachedSoundSources = 13,
                UseCapabilities = capabilities,
                OpenGlEsVersion = 2
            };
            return platformOptions;
        }

        public override Game CreateGame(IPlatform platform)
        {
            platform.GameView.Fullscreen = true;
            // Relies on MainApplication.OnCreate having set EarlyBootstrapper, which Android runs
            // before any activity is created.
            var application = ((MainApplication)this.Application);
            var crashInfoProvider = new CrashInfoProvider();
            // The game's module list is the shared bootstrapper modules followed by
            // PlatformModules, in that order; InitialModules are passed separately.
            Game = new BingoBlitzGame(platform, this.InitialModules, new Bootstrapper().Modules.Concat(PlatformModules), application.EarlyBootstrapper.Directories, crashInfoProvider, GetGamePlatformSettings());
            Game.Initialized += OnGameLaunched;
            Game.DestroyActivityRequested.Subscribe(OnDestroyActivityRequested);
            return Game;
        }
        
        /// <summary>
        /// Subclasses can override this to use another splash path.
        /// </summary>
        protected virtual GamePlatformSettings GetGamePlatformSettings()
        {
            return new GamePlatformSettings("builtin/splash");
        }

        private void OnGameLaunched(BingoBlitzGame game)
        {
            // Unsubscribes first so the launch intent is handled only on the first initialization.
            game.Initialized -= OnGameLaunched;
            // Activity.Intent is the intent the activity was started with; waiting for Initialized
            // means the deep-link dispatcher is reached only after the game has finished
            // initializing.
            HandleIntentRequested(Intent);
            HandleIntent(Intent);
        }

        private void OnDestroyActivityRequested(BingoBlitzGame game)
        {
            // Unsubscribes before Finish so a repeated request does not call Finish again.
            game.DestroyActivityRequested.Unsubscribe(OnDestroyActivityRequested);
            Finish();
        }

        private void HandleIntent(Intent intent)
        {
            // Intents arriving before CreateGame are only logged and dropped; the launch intent is
            // still covered by OnGameLaunched.
            if (Game == null)
            {
                Log.Warn("Couldn't handle intent. Game is not created yet");
                return;
            }

            if (intent == null)
            {
                Log.Warn("Invalid intent");
                return;
            }

            var DataString = ExtractData(intent);
            Log.Info($"Processing intent. Action = '{intent.Action}'; Categories = '{string.Join(",", intent.Categories ?? Enumerable.Empty<string>())}; intent.DataString = {intent.DataString}; DataString = {DataString}' ");
            // The dispatch is marshalled onto the game's context rather than run on the activity
            // callback thread.
            ContextMarshaller.MarshalAsync((Game)Game, () => Game.DeepLinksDispatcher.Dispatch(DataString));
        }

        /// <summary>
        /// Starts from the intent's data URI and appends each extra as a query argument named by
        /// its key; null extra values become empty strings, and with no extras the data URI is only
        /// passed through the builder.
        /// </summary>
        private static string ExtractData(Intent intent)
        {
            var uriQueryBuilder = new UriQueryBuilder(intent.DataString, false);
            if (intent.Extras != null)
            {
                foreach (var key in intent.Extras.KeySet())
                {
                    var value = intent.Extras.Get(key);
                    uriQueryBuilder.AppendArgument(key, value?.ToString() ?? string.Empty);
                }
            }

            return uriQueryBuilder.Build();
        }
    }
}
