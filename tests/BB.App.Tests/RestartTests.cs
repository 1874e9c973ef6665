using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.StaticData.Model;
using BB.Features.Restart;
using BB.Features.Session;
using BB.Features.Settings;
using BB.Features.Tests;
using BB.Features.Utils.ControllerInitializer;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.App.Tests
{
    public class RestartTests
    {
        /// <summary>The player's signed-in sessions: each AuthScopeController RootController made and the scope it made it in.</summary>
        private sealed class Sessions : IAuthScopeControllerInitializer
        {
            private readonly IContainer _scope;
            private readonly List<(IContainer Scope, ControllerBase Controller)> _opened;

            public Sessions(IContainer scope, List<(IContainer, ControllerBase)> opened)
            {
                _scope = scope;
                _opened = opened;
            }

            public void Initialize(ControllerBase controller) => _opened.Add((_scope, controller));
        }

        /// <summary>The server's answers to a returning guest's login and to the static data request (no cities, no content).</summary>
        private const string GuestAccount = "{\"state\":1,\"oneReward\":{\"active\":false},\"oneRewardTiers\":[],\"accounts\":[{\"game\":{\"user_id\":4711,\"name\":\"Guest\",\"map\":{\"bingo_sections\":[],\"islands\":[]},"
            + "\"albums\":{\"visibility\":{\"friend_albums\":[]}},\"badges\":[],\"badges_visibility\":[],\"badges_board\":{},\"collections\":[],\"city_tickets\":[],\"city_progress\":{},\"city_completed\":{},"
            + "\"city_stars\":{\"cities\":{}},\"city_data\":[],\"activeCities\":[],\"levels\":[],\"powerups\":{},\"daily_bonus\":{},\"tournaments\":[],\"client_feature_state\":{},"
            + "\"ftue\":{\"segmentId\":0,\"uncompletedSteps\":[],\"enabledFeatures\":[],\"stepsContext\":{}}},\"platform\":{\"userId\":\"guest-4711\",\"sessionId\":\"session-1\",\"randomSeed\":1},\"oAuth\":{\"type\":0}}]}";

        private const string StaticData = "{\"achievements\":[],\"language\":[],\"boost_type\":{},\"cities\":[],\"milestones\":[],\"map_cities_sequence\":[],\"milestones_order\":[],\"collections\":[],\"daubers\":[],"
            + "\"powerups\":[{\"id\":\"15\",\"icon\":\"placeholder\"},{\"id\":\"16\",\"icon\":\"placeholder\"}],\"frames\":[],\"countries\":[],\"levels\":[],\"smilies\":[],\"city_achievements\":[],\"city_config\":{},\"local_mobile_notifications\":[],\"map_sections\":{},\"config\":{},\"slots\":{\"machines\":[]}}";

        /// <summary>
        /// RootController's session loop: the game starts as BingoBlitzGame starts it (its root container, RootController on the
        /// game's node) for a returning guest, who is logged in and whose session (AuthScopeController in the "Authenticated"
        /// scope) starts. The player logs out (the menu's logout raises the session's close): the session's controller and its
        /// scope are closed, the player is logged out, and RootController starts the login again, which asks the player; the
        /// player logs in as a guest and a new session opens in a new scope. A restart then completes RootController with its mode.
        /// </summary>
        [Fact]
        public async Task A_logout_closes_the_authenticated_scope_and_RootController_starts_the_login_again_and_a_restart_completes_it()
        {
            var dir = Path.Combine(Path.GetTempPath(), "h30l-" + Guid.NewGuid().ToString("N"));
            var game = new MapAndGamesTests.PlatformGame(dir);
            var logins = 0;
            var sessions = new List<(IContainer Scope, ControllerBase Controller)>();
            var root = MapAndGamesTests.ComposeRoot(game, dir, b =>
            {
                b.RegisterInstance(Answers.Of<IAuthenticationApi>(("AuthenticateAsync", (Func<object[], object>) (args =>
                {
                    logins++;
                    return Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<AuthenticationResponse>(GuestAccount));
                }))));
                b.RegisterInstance(Answers.Of<BB.Features.StaticDataCache.IStaticDataProvider>(("GetAsync", Task.FromResult(StaticDataProviderResult.AsModified(
                    new StaticDataResponse { version = "1", payload = Newtonsoft.Json.JsonConvert.DeserializeObject<StaticDataDto>(StaticData) }, StaticData, "")))));
                // Outside the session loop: the configuration's download, the remote resources' configuration, the device.
                b.RegisterDelegate(c => Answers.Of<BB.App.DynamicConfig.IDynamicConfigLoader>(("LoadAsync", Task.FromResult(c.Resolve<global::DynamicConfig.IDynamicConfig>()))));
                b.RegisterInstance(Answers.Of<BB.Features.Resources.Remote.IRemoteResourceConfigurationCommand>());
                b.RegisterInstance(Answers.Of<BB.Device.IDeviceInfo>(("ClientVersion", "4.66.1")));
                b.RegisterDelegate<IAuthScopeControllerInitializer>(c => new Sessions(c.Resolve<IContainer>(), sessions));
            }, MapAndGamesTests.Config + "login_view:\n  enabled: true\n  mode_popup_enabled: false\none_connect:\n  enabled: false\ntournaments:\n  update_interval_seconds: 60\n");
            // The packaged scenes the game's views name (blank: the art is not part of the game's code).
            var content = root.Resolve<ContentSystem.IContentProvider>();
            foreach (var path in new[] { typeof(RootController), typeof(BB.Features.FeaturesModules), typeof(ControllerBase) }.SelectMany(t => t.Assembly.GetTypes())
                .SelectMany(t => t.GetCustomAttributes<PackageAttributes.SceneResourceAttribute>(false)).Select(a => a.Package?.Trim('/')).Where(p => p?.StartsWith("builtin/") == true && !content.Contains(p)).Distinct())
                root.Resolve<ContentSystem.IDymanicContentRegistrar>().RegisterContent(path, new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(Path.Combine(dir, "assets")), ""));
            var settings = root.Resolve<ApplicationSettings>();
            settings.LastLoginType.Value = LoginMode.Guest;
            game.Initialize();
            var node = new ContainerNode(game);
            game.AddComponent(node);
            var rootController = root.Resolve<IControllerFactory>().CreateEx<RootController, RootController.Parameters>(new RootController.Parameters(RestartMode.None))
                .WithCanvas(node).Build();
            rootController.Start();
            // The whole start runs before the session: it is given time on a busy machine.
            Task Until(Func<bool> condition) => AgeGateTests.TickUntil(game, condition, TimeSpan.FromSeconds(30));
            await Until(() => sessions.Count == 1 && sessions[0].Controller.State == ControllerState.Running);
            Assert.Equal(1, logins);
            Assert.Equal(ControllerState.Running, sessions[0].Controller.State);

            root.Resolve<ISessionEventAggregator>().CloseSession.Raise(Reason.LogoutRequested("Logout button was clicked"));
            IEnumerable<AbstractNode> Tree(AbstractNode n) => new[] { n }.Concat(n.Children.ToArray().SelectMany(Tree));
            AbstractButtonNode guest = null;
            await Until(() => (guest = Tree(node).OfType<AbstractButtonNode>().FirstOrDefault(n => n.Id == "play_as_guest_btn")) != null);
            Assert.True(sessions[0].Controller.IsDisposed);
            Assert.Throws<ObjectDisposedException>(() => sessions[0].Scope.Resolve<GameSession>());
            Assert.Equal(LoginMode.None, settings.LastLoginType.Value);
            Assert.NotNull(guest);

            guest.DoClick();
            await Until(() => sessions.Count == 2 && sessions[1].Controller.State == ControllerState.Running);
            Assert.Equal(2, logins);
            Assert.Equal(ControllerState.Running, sessions[1].Controller.State);
            Assert.NotSame(sessions[0].Scope, sessions[1].Scope);

            // The map's restart (RestartEvent, bubbling up from the session) completes RootController with the mode
            // BingoBlitzGame's restart awaits before it composes the game again.
            sessions[1].Controller.DispatchBubblingEvent(RestartEvent.Restart);
            Assert.Equal(RestartMode.Restart, await rootController.Result.WaitAsync(TimeSpan.FromSeconds(10)));
            rootController.Stop();
            rootController.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>Runs what is posted on the thread pool (with itself as the context) and keeps what an async void threw there.</summary>
        private sealed class CrashCatcher : System.Threading.SynchronizationContext
        {
            public readonly TaskCompletionSource<Exception> Thrown = new TaskCompletionSource<Exception>();

            public override void Post(System.Threading.SendOrPostCallback d, object state) => System.Threading.ThreadPool.QueueUserWorkItem(_ =>
            {
                SetSynchronizationContext(this);
                try { d(state); }
                catch (Exception e) { Thrown.TrySetResult(e); }
            });
        }

        /// <summary>
        /// The game is closed while its configuration still loads: RootController's (the activity's destroy) stop stops
        /// ConfigurationController, whose stop cancels its running task graph. The configuration ends quietly with its
        /// result; nothing is thrown out of its start (an async void, where the crash handler would end the game).
        /// </summary>
        [Fact]
        public async Task Stopping_the_configuration_while_its_graph_runs_ends_it_without_an_exception()
        {
            var dir = Path.Combine(Path.GetTempPath(), "h6-stop-" + Guid.NewGuid().ToString("N"));
            var game = new MapAndGamesTests.PlatformGame(dir);
            var loading = new TaskCompletionSource<bool>();
            var root = MapAndGamesTests.ComposeRoot(game, dir, b => b.RegisterInstance(Answers.Of<BB.App.DynamicConfig.IDynamicConfigLoader>(("LoadAsync", (Func<object[], object>) (args =>
            {
                loading.TrySetResult(true);
                return new TaskCompletionSource<global::DynamicConfig.IDynamicConfig>().Task;
            })))));
            var configuration = root.Resolve<IControllerFactory>().CreateEx<BB.App.Load.ConfigurationController>().WithCanvas(new ContainerNode(game)).Build();
            var catcher = new CrashCatcher();
            var runner = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(catcher);
            try { configuration.Start(); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(runner); }
            await loading.Task.WaitAsync(TimeSpan.FromSeconds(30));

            configuration.Stop();
            await Task.WhenAny(configuration.Result, catcher.Thrown.Task).WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Null(catcher.Thrown.Task.IsCompleted ? catcher.Thrown.Task.Result : null);
            Assert.True(configuration.Result.IsCompletedSuccessfully);
            configuration.Dispose();
            Directory.Delete(dir, true);
        }
    }
}
