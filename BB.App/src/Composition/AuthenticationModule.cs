/*
 * Wires up login, logout, account linking, session-token refresh and the login service's network
 * stack. Login contexts are keyed by LoginMode, and the login-service chain is keyed by the
 * LoginService constant. In that chain ZuulServerSettings feeds UriResolver, which feeds
 * ApiRequestManager, which feeds LoginServiceApi, and each link pulls the previous one by that
 * key. Several commands and the game state manager are tied to the "Authenticated" lifetime scope,
 * while the device GUID provider, link-account aggregator, login-prompt context and auto-login
 * proxy are single instances. Apple login registrations are loaded inline at the end.
 */
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.App.Loading;
using BB.App.Login;
using BB.App.Login.Apple.Composition;
using BB.App.Login.Facebook;
using BB.App.Security;
using BB.Device;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.GameStates;
using BB.Features.Security;
using BB.Features.UserService.Login;
using BB.Features.UserService.Login.Command;
using BB.Features.Zuul;
using BB.Networking;
using Ioc;

namespace BB.App.Composition
{
    internal class AuthenticationModule : ICompositionModule
    {
        /// <summary>
        /// This is the registration key shared by the whole login-service chain below. If it
        /// changes on one link but not the others, the next link can no longer find its keyed
        /// dependency.
        /// </summary>
        public const string LoginService = "LoginService";

        public void Load(Ioc.ContainerBuilder container)
        {
            container.RegisterController<LoginController>();
            container.RegisterController<LoginViewController>();
            container.RegisterController<UserBanController>();

            container.Register<IAuthenticationContextFactory, AuthenticationContextFactory>();

            // Four authentication contexts share one interface and differ only by their LoginMode
            // key, so resolving by key yields the context for that login mode.
            container.Register<IAuthenticationContext, FacebookContext>()
                .Keyed(LoginMode.Facebook);

            container.Register<IAuthenticationContext, OneConnectContext>()
                .Keyed(LoginMode.OneConnect);

            container.Register<IAuthenticationContext, GuestContext>()
                .Keyed(LoginMode.Guest);

            container.Register<IAuthenticationContext, AppleContext>()
                .Keyed(LoginMode.Apple);

            container.Register<AuthenticationFacade>().As<IAuthenticationFacade>().AsSelf();
            container.Register<ILogoutCommand, LogoutCommand>();
            container.Register<ILogoutApiFactory, LogoutApiFactory>();
            container.Register<ILogoutApi, LogoutApiStub>();

            container.Register<ILinkAccountCommand, LinkAccountCommand>();
            container.Register<ILinkAccountApi, LinkAccountApi>();
            container.Register<ILinkAccountEventAggregator, LinkAccountEventAggregator>().SingleInstance();

            container.Register<IGameStateManager, GameStateManager>().InstancePerMatchingLifetimeScope("Authenticated");

            // Both factories are registered under IFeatureControllerFactory with no key to tell
            // them apart.
            container.Register<IFeatureControllerFactory, UserBanControllerFactory>();
            container.Register<IFeatureControllerFactory, ReconnectRequiredPopupControllerFactory>();
            container.RegisterController<ReconnectRequiredFeatureController>();

            container.Register<ICheckAppAccessCommand, CheckAppAccessCommand>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IDeviceGuidProvider, DeviceGuidProvider>().SingleInstance();

            container.Register<ILoginServiceSettings, LoginServiceSettings>();
            container.Register<IServerSettings, ZuulServerSettings>().Keyed(LoginService);
            // The resolver takes its IServerSettings by the LoginService key, so it receives the
            // Zuul settings registered just above rather than any other server settings.
            container.Register<IApiUriResolver, UriResolver>()
                .Keyed(LoginService)
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IServerSettings), LoginService);

            // InstancePerLifetimeScope gives each lifetime scope its own request manager for the
            // login service.
            container.Register<IApiRequestManager, ApiRequestManager>()
                .Keyed(LoginService)
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IApiUriResolver), LoginService)
                .InstancePerLifetimeScope();

            container.Register<ILoginServiceApi, LoginServiceApi>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IApiRequestManager), LoginService);
            // A second registration of ILoginServiceApi builds the API by hand. It wraps the keyed
            // request manager in a RequestConveyor whose single step is a
            // LoggingRequestConveyorStep fed by the event stream.
            container.RegisterDelegate<ILoginServiceApi>(r => new LoginServiceApi(new RequestConveyor(r.ResolveKeyed<IApiRequestManager>(LoginService))
            {
                Steps = new IRequestConveyorStep[]
                {
                    new BB.Features.Communication.Common.RequestConveyors.LoggingRequestConveyorStep(
                        r.Resolve<EventStream.IEventStream>()),
                }
            }));

            container.Register<ILoginCommand, LoginCommand>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IRefreshSessionTokenService, RefreshSessionTokenService>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IRefreshSessionTokenCommand, RefreshSessionTokenCommand>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IAuthenticateCommand, AuthenticateCommand>();

            container.Register<ILoginPromptSourceContext, LoginPromptSourceContext>().SingleInstance();

            container.RegisterController<LoginModePopupController>();

            container.RegisterController<LoadingViewController>();
            container.RegisterContentView<ILoadingView, LoadingView>();

            container.Register<IExternalAutoLoginProxy, ExternalAutoLoginProxy>().SingleInstance();

            container.Register<IFacebookRefreshTokenStorage, FacebookRefreshTokenStorage>();
            // AppleLoginModule writes into this same builder, so its registrations arrive as part
            // of this module and are not listed separately in AppModules.
            new AppleLoginModule().Load(container);
        }
    }
}
