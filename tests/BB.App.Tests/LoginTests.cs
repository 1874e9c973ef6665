/*
 * Drives LoginController through a guest login in a composed container and checks what the player
 * sees and is told. AtTheLoginScreen composes the authentication, login, event stream and
 * showing-behaviour modules and registers the screen, the error collector and the settings. Each
 * test then adds its own registrations last. AtTheLoginScreen starts a root controller and a
 * LoginController on a first launch, and waits for the screen to appear before handing over. The
 * first test answers through a hand-written IAuthenticationApi that refuses once and then accepts.
 * The second goes through the real HTTP API modules with a message handler that refuses every
 * request inside a 200 response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.App.Composition;
using BB.App.DynamicConfig;
using BB.DynamicConfig;
using BB.App.EventStreaming;
using BB.App.EventStreaming.Composition;
using BB.App.Login;
using BB.App.Login.Views.Login;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Ftue.PartLoading;
using BB.Features.Login;
using BB.Features.Login.Composition;
using BB.Features.Monitoring;
using BB.Features.Session;
using BB.Features.Support;
using BB.Features.Settings;
using BB.Features.Tests;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Settings;
using Core.Storage;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;

namespace BB.App.Tests
{
    public class LoginTests
    {
        /// <summary>The login screen as the player uses it; its scene is not part of the game's code.</summary>
        private class LoginScreen : ContentView, ILoginView
        {
            /// <summary>
            /// The view's content is a bare ContainerNode, so showing and hiding come down to
            /// attaching and detaching that node.
            /// </summary>
            public LoginScreen(Game game) : base(new ContainerNode(game), null) { }

            public event Action GuestClicked = delegate { };
            public event Action FacebookClicked = delegate { };
            public event Action OneConnectClicked = delegate { };
            public event Action ConnectClicked = delegate { };
            /// <summary>
            /// The controller may call these to configure other login options. They do nothing
            /// here, since only the guest button is pressed.
            /// </summary>
            public void WithOneConnect() { }
            public void WithConnectSubmenu() { }

            /// <summary>
            /// The screen counts as shown exactly while its content node has a parent in the scene.
            /// </summary>
            public bool IsShown => Content.Parent != null;
            /// <summary>
            /// Raises GuestClicked as a tap on the guest button would, synchronously on the calling
            /// thread.
            /// </summary>
            public void PressGuest() => GuestClicked();
        }

        /// <summary>The login server behind the feature's own API interface.</summary>
        private class Server : IAuthenticationApi
        {
            /// <summary>
            /// Every authentication request the login sent, in order. The first test checks that
            /// two arrived and that the second was a guest login.
            /// </summary>
            public readonly List<AuthenticationData> Asked = new List<AuthenticationData>();
            /// <summary>
            /// Set by the test before each press. A throwing Answer becomes a faulted task, so the
            /// refusal reaches the caller when it awaits, not as a synchronous throw.
            /// </summary>
            public Func<AuthenticationResponse> Answer;

            public Task<AuthenticationResponse> AuthenticateAsync(AuthenticationData authenticationData, CancellationToken token)
            {
                Asked.Add(authenticationData);
                try
                {
                    return Task.FromResult(Answer());
                }
                catch (Exception e)
                {
                    return Task.FromException<AuthenticationResponse>(e);
                }
            }

            /// <summary>
            /// Merging accounts is outside these tests and throws if it is ever reached.
            /// </summary>
            public Task<AuthenticationResponse> MergeAsync(AuthenticationData authenticationData, AccountDto mergeTo, CancellationToken token) =>
                throw new NotSupportedException();
        }

        /// <summary>What the player was told: the errors the game reported and the codes of the error popups it showed.</summary>
        private class Errors : IErrorHandler, IShowErrorPopupCommand
        {
            /// <summary>
            /// Error codes in the order they arrived, from reported errors and from popups alike.
            /// This lets a test check that a code appeared without caring which path reported it.
            /// </summary>
            public readonly List<int> Codes = new List<int>();
            public void Handle(ReportableError error) => Codes.Add(error.ErrorCode);
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token, string message) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
            public Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, string message = "", Action<IErrorPopup> configurePopup = null)
            {
                Codes.Add(errorCode);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// An authenticated response with one guest account. Its game user id is 4711 and its
        /// platform user id is the given value, which the first test expects to be saved as the
        /// last guest id.
        /// </summary>
        private static AuthenticationResponse GuestAccount(string userId) => new AuthenticationResponse
        {
            state = AccountStatus.Authenticated,
            accounts = new[]
            {
                new AccountDto
                {
                    game = new GameDto { user_id = 4711 },
                    platform = new PlatformDto { userId = userId },
                    oAuth = new OAuthDto { type = OAuthType.Guest }
                }
            }
        };

        /// <summary>
        /// Ticks the test game until the condition holds, so controller work that runs on the game
        /// loop makes progress while the test waits.
        /// </summary>
        private static Task Until(Game game, Func<bool> condition) => AgeGateTests.TickUntil(game, condition);

        [Fact]
        public Task Guest_login_completes_with_the_servers_account_and_a_refused_login_returns_to_the_login_screen_with_its_error()
        {
            var server = new Server();
            return AtTheLoginScreen(b => b.RegisterInstance<IAuthenticationApi>(server), async (game, screen, errors, applicationSettings, login) =>
            {
                // The server refuses the guest: the game reports the failed login and shows the login screen again.
                server.Answer = () => throw new ApiResponseException("auth/index", 403);
                screen.PressGuest();
                // The wait covers both the recorded code and the screen coming back, so it does
                // not matter which of the two happens first.
                await Until(game, () => errors.Codes.Contains(403) && screen.IsShown);
                Assert.Contains(110000, errors.Codes);
                Assert.Contains(403, errors.Codes);
                Assert.True(screen.IsShown);
                Assert.False(login.IsCompleted);

                // The player tries again and the server answers with the guest's account.
                server.Answer = () => GuestAccount("guest-77");
                screen.PressGuest();
                await Until(game, () => login.IsCompleted);
                Assert.True(login.IsCompleted);
                // The awaited OperationResult's inner Result holds the server's response. Its
                // first account's game user id traces back to 4711 from GuestAccount.
                var result = await login;
                Assert.True(result.IsCompleted);
                Assert.Equal(4711, result.Result.Response.accounts[0].game.user_id);
                Assert.False(screen.IsShown);
                // Two requests means one for each press, with no extra request in between.
                Assert.Equal(2, server.Asked.Count);
                Assert.Equal(OAuthType.Guest, server.Asked[1].AuthType);
                // The guest is remembered, so the next guest login resumes the same player.
                Assert.Equal("guest-77", applicationSettings.LastGuestUserId.Value);
            });
        }

        /// <summary>
        /// The server's refusal as it sends it (its answer's response_code, here 403) through the authentication API as
        /// StaticDataApiModule composes it over the game's HTTP pipeline (CommunicationModule, ApiModule): the refusal
        /// reaches LoginController as the server's error, which shows the login screen again with the error popup of the
        /// server's code. (A refusal by HTTP status is a failed request, NoResponseException, which the login answers with
        /// the connection-lost popup and a retry instead.)
        /// </summary>
        [Fact]
        public Task A_login_the_server_refuses_by_its_response_code_returns_through_the_api_pipeline_to_the_login_screen_with_that_code()
        {
            var asked = new List<string>();
            return AtTheLoginScreen(b =>
            {
                new CommunicationModule().Load(b);
                new ApiModule().Load(b);
                new StaticDataApiModule().Load(b);
                new BB.Features.Ruid.Composition.RuidModule().Load(b);
                var config = new UpdatableDynamicConfig(new DynamicConfigEventAggregator());
                config.SetDynamicConfig(DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                    "stage_data:\n  base_url: \"http://localhost/\"\n  server_version: api\ncommunication:\n  secret_hash: s\n"))));
                b.RegisterInstance<IUpdatableDynamicConfig>(config);
                // A ThreadGuard on the current thread, the same kind the view context is given.
                b.RegisterInstance<IThreadGuard>(new ThreadGuard(new CurrentThreadEnvironment()));
                b.RegisterInstance(TournamentsTests.Answers.Of<BB.Environment.IUserAgentProvider>(("UserAgent", "h30r-test")));
                b.RegisterInstance(TournamentsTests.Answers.Of<Core.Network.INetworkStatusMonitor>(("Status", new Core.Network.NetworkStatus(Core.Network.NetworkConnection.Wifi))));
                // Each interface is registered as whatever Answers.Of returns for it when called
                // with an empty list of answers. Reflection builds the generic call because the
                // type is known only inside the loop.
                foreach (var type in new[] { typeof(BB.Device.IDeviceInfo), typeof(BB.Environment.IPushNotificationsTokenProvider), typeof(BB.Device.IDeviceGuidProvider), typeof(BB.Features.Analytics.AppsFlyer.IAppsFlyer), typeof(BB.Features.Analytics.DeepLink.IDeepLinksTrackingService) })
                    b.RegisterInstance(typeof(TournamentsTests.Answers).GetMethod(nameof(TournamentsTests.Answers.Of)).MakeGenericMethod(type).Invoke(null, new object[] { Array.Empty<(string, object)>() })).As(type);
                // The server: it refuses every login in its answer's envelope.
                b.RegisterDelegate<Func<HttpClient>>(c => () => new HttpClient(new RefusingServer(asked)));
            }, async (game, screen, errors, applicationSettings, login) =>
            {
                screen.PressGuest();
                await Until(game, () => errors.Codes.Contains(403) && screen.IsShown);
                // Exactly one request reached the server, so the refusal was not retried before
                // the screen came back.
                Assert.Equal(new[] { "/api/auth/index" }, asked);
                Assert.Contains(110000, errors.Codes);
                Assert.True(screen.IsShown);
                Assert.False(login.IsCompleted);
            });
        }

        /// <summary>The game server's side of the HTTP client: every request is answered with a refusal (response_code 403).</summary>
        private sealed class RefusingServer : HttpMessageHandler
        {
            /// <summary>
            /// This list is shared with the test and may be written from thread-pool threads, which
            /// is why Add runs under a lock.
            /// </summary>
            private readonly List<string> _asked;
            public RefusingServer(List<string> asked) => _asked = asked;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                lock (_asked) _asked.Add(request.RequestUri.AbsolutePath);
                // The HTTP status is 200, so the request itself succeeds. The refusal sits only in
                // the payload's success flag and response_code, and 403 is what the test then
                // expects among the reported codes.
                return Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.OK)
                {
                    Content = new StringContent("{\"sig\":\"\",\"payload\":{\"success\":false,\"response_code\":403,\"data\":null}}")
                });
            }
        }

        /// <summary>
        /// Composes the login as AuthenticationModule and LoginModule do (with the test's registrations last), starts
        /// LoginController on a first launch, where the login screen asks the player, and runs the test's part there.
        /// </summary>
        private static async Task AtTheLoginScreen(Action<ContainerBuilder> register,
            Func<Game, LoginScreen, Errors, ApplicationSettings, Task<Core.OperationResult<LoginControllerResult>>, Task> run)
        {
            // A fresh GUID-named folder gives each run empty settings, which is what makes this a
            // first launch. The finally block removes it.
            var root = Path.Combine(Path.GetTempPath(), "s27-login-" + Guid.NewGuid().ToString("N"));
            var game = new AgeGateTests.TestGame();
            var screen = new LoginScreen(game);
            var errors = new Errors();
            var settingsProvider = new ApplicationSetttingsProvider(
                new FilePerKeyValueStorage(new XStorage().OpenDirectory(root), new JsonObjectSerializer()));
            var applicationSettings = new ApplicationSettings(settingsProvider, new Random(1));
            // The game's own stream: it keeps events until event streaming is configured.
            var eventStream = new LateInitializeEventStreamProxy();
            try
            {
                using (IContainer container = new AutofacContainer())
                {
                    var builder = container.CreateBuilder();
                    new AuthenticationModule().Load(builder);
                    new LoginModule().Load(builder);
                    new EventStreamModule().Load(builder);
                    new ShowingBehaviorModule().Load(builder);
                    builder.RegisterInstance<Game>(game);
                    builder.RegisterInstance(applicationSettings);
                    builder.RegisterInstance(settingsProvider);
                    // This config turns the login view on with its mode popup off, and turns
                    // OneConnect off.
                    builder.RegisterInstance(DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                        "login_view:\n  enabled: true\n  mode_popup_enabled: false\none_connect:\n  enabled: false\n")))).As<IDynamicConfig>();
                    builder.RegisterInstance<IErrorHandler>(errors);
                    builder.RegisterInstance<IShowErrorPopupCommand>(errors);
                    builder.Register<INetworkExecutionStrategyBuilder, NetworkExecutionStrategyBuilder>();
                    builder.Register<BB.OneConnect.IBingoBlitzOneConnectSettings, BB.OneConnect.BingoBlitzOneConnectSettings>();
                    builder.RegisterInstance<global::EventStream.IEventStream>(eventStream);
                    builder.Register<ISessionEventAggregator, SessionEventAggregator>().SingleInstance();
                    builder.Register<InstrumentationEventAggregator>().SingleInstance();
                    builder.Register<FtuePartLoadingEventAggregator>().SingleInstance();
                    builder.Register<MonitoringEventAggregator>().SingleInstance();
                    // Outside the login job: instrumentation and the other error popups.
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IInstrumentationFacade>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IShowUpdatePopupCommand>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IShowLoginForbiddenForNonVipUserPopupCommand>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IMultipleSessionsHandler>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IShowReconnectRequiredPopupCommand>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IOpenSupportPageCommand>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<BB.SocialNetwork.IFacebookLimitedChecker>());
                    // ExternallyOwned keeps the container's disposal from disposing the screen,
                    // which the test still inspects.
                    builder.RegisterInstance<ILoginView>(screen).ExternallyOwned();
                    // Controllers and views are created from the container itself, so the
                    // registrations above, including the test's own, are what the factory
                    // resolves.
                    builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                    builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                    builder.Register<IShowPopupCommand, ShowPopupCommand>();
                    builder.Register<IControllerFactory, ControllerFactory>();
                    builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                    // The test's registrations come after the modules, so under Autofac's default
                    // of the last registration winning they take precedence over the modules' own
                    // for the same service.
                    register(builder);
                    builder.Build();

                    // The game is initialized and given a canvas before any controller starts,
                    // because the root controller and the view context both use that canvas.
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        eventStream, container.Resolve<IShowingBehaviorManager>());
                    var factory = container.Resolve<IControllerFactory>();
                    var rootController = factory.CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    rootController.Start();

                    // A first launch: no earlier login, so the login screen asks the player.
                    var login = container.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<LoginController, LoginControllerParameters, LoginControllerResult>(
                        rootController, new LoginControllerParameters(LoginScreenMode.AsLastLoginMode, LoginData.Create(LoginSource.ResetCases), null),
                        viewContext: viewContext);
                    // Waits for either outcome, so a login that completes without showing the
                    // screen fails on the assertion below instead of hanging.
                    await Until(game, () => screen.IsShown || login.IsCompleted);
                    Assert.True(screen.IsShown);
                    // The test's part runs while the container is still alive, so the controller
                    // keeps working. The container, and then the temp folder, are disposed after
                    // it.
                    await run(game, screen, errors, applicationSettings, login);
                }
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }
    }
}
