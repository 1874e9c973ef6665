/*
 * Builds the HTTP side of the client: server settings and URI resolution, JSON formatting, the
 * base request conveyor with its repeat step, HttpClient creation, handler setup, logging and the
 * game-settings services. Most providers and factories are single instances shared by the whole
 * container. The API request manager and the logger live one per lifetime scope. FrameworkModules
 * yields this module before ApiModule, which adds decorators to the IRequestConveyor registered
 * here.
 */
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Logger;
using ApiCommunication.Network;

using BB.ApiCommunication;

using Core.Http;
using Telrania.Http;

using Ioc;

using System;
using System.Net.Http;

using BB.Features.Communication;
using BB.Features.Communication.GameSettings;
using BB.Features.Communication.GameSettings.Api;
using BB.Features.Communication.GameSettings.Services;
using BB.Features.Communication.TelraniaHttp.Composition;
using BB.Networking;
using BB.Features.Composition.Infra;
using BB.Features.Communication.FirstViewDisplayedInstrumentation;


namespace BB.Features.Composition
{
    /// <summary>
    /// Wires the shared HTTP stack: server settings, request conveyor, HTTP clients and handlers,
    /// and the game-settings API. It ends by loading the TelraniaHttp module into the same builder.
    /// </summary>
    public class CommunicationModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IServerSettings, OverridableServerSettings>()
                .SingleInstance();

            // Registered both as itself and as IApiUriResolver, so callers can ask for either
            // type.
            container.Register<UriResolver>()
                .AsSelf()
                .As<IApiUriResolver>();

            container.Register<IDtoFormatter, JsonFormatter>()
                .SingleInstance();

            container.RegisterDelegate<HttpThrottler>(c => new HttpThrottler(HttpServiceMode.SequencialRequests, 1))
                .SingleInstance();

            container.Register<RequestConveyor>();

            container.RegisterForDecorating<IRequestConveyor, BingoRequestConveyor>();
            container.RegisterForDecorating<IHttpClientHandlerConfigurator, HttpClientHandlerConfigurator>();
            container.Register<IHttpMessageHandlerFactory, HttpClientHandlerFactory>();
            container.Register<IHttpSettingsProvider, HttpSettingsProvider>();

            container.Register<IClientHttpSettings, BingoHttpSettings>()
                .SingleInstance();

            container.RegisterForDecorating<IApiLogger, BingoBlitzApiLogger>()
                .InstancePerLifetimeScope();

            container.Register<IApiRequestManager, ApiRequestManager>()
                .InstancePerLifetimeScope();

            container.Register<ICustomTimeoutsProvider, CustomTimeoutsProvider>()
                .SingleInstance();

            container.Register<ICustomHeadersProvider, CustomHeadersProvider>()
                .SingleInstance();

            container.Register<IHttpClientConfigurator, BingoBlitzHttpClientConfigurator>()
                .SingleInstance();

            container.Register<IHttpResponseHeadersProvider, HttpResponseHeadersProvider>()
                .SingleInstance();

            container.Register<IRequestConveyorStep, RepeatRequestConveyorStep>();

            // The fallback factory gets BingoHttpSettings.DefaultSettings as its
            // IClientHttpSettings argument, matched by type, instead of the BingoHttpSettings
            // single instance registered above.
            container.Register<FactoryWithFallback<IClientHttpSettings>>()
                .WithParameter(new TypedParameter(typeof(IClientHttpSettings), BingoHttpSettings.DefaultSettings))
                .SingleInstance();

            // Externally owned, so the container does not dispose the HttpService instances it
            // creates; whoever resolves one is responsible for disposing it.
            container.Register<HttpService>()
                .AsSelf()
                .As<IHttpService>()
                    .ExternallyOwned();

            container.Register<HttpClientFactory>()
                .SingleInstance();

            // Each call to the resolved Func goes to Create on the single shared
            // HttpClientFactory, so consumers can create clients on demand.
            container.RegisterDelegate<Func<HttpClient>>(c => c.Resolve<HttpClientFactory>().Create);

            container.Register<IDelegatingHandlerFactory, DecompressingDelegatingHandlerFactory>()
                .SingleInstance();

            container.Register<InstrumentationEventAggregator>()
                .SingleInstance();

            container.Register<IRootScopeInitializer, FirstViewDisplayedReporter>();

            container.Register<IGameSettingsCommunicationService, GameSettingsCommunicationService>();

            container.Register<IGameSettingsApi, GameSettingsApi>();

            container.Register<IGameSettingsSerializer, GameSettingsSerializer>();

            // Loaded last, so its registrations come after all of the ones above in the same
            // builder.
            new TelraniaHttpModule().Load(container);
        }
    }
}
