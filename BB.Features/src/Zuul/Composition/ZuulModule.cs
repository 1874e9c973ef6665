/*
 * Wires the Zuul request pipeline into the container. Most registrations are keyed "Zuul" and
 * resolve their dependencies by that same key. As a result, the IZuulRequestConveyor leads to a
 * keyed BingoRequestConveyor, which leads to a keyed ApiRequestManager. That manager gets a keyed
 * UriResolver, which uses the Zuul server settings, and a keyed ZuulHttpClientConfigurator.
 * Gateway middleware, its delegating handler and its error processor are registered unkeyed.
 */
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Conveyor;
using BB.ApiCommunication;
using BB.Features.Communication.Gateway;
using BB.Features.Composition.Infra;
using BB.Features.Zuul.Gateway;
using BB.Networking;

namespace BB.Features.Zuul.Composition
{
    using Ioc;
    using global::ApiCommunication.Network;

    internal class ZuulModule : ICompositionModule
    {
        /// <summary>
        /// This key ties the named registrations together. A dependency resolved by this name must
        /// have a registration keyed with the same string.
        /// </summary>
        public const string Zuul = "Zuul";

        public void Load(ContainerBuilder builder)
        {
            // IZuulRequestConveyor

            builder.RegisterForDecorating<IZuulRequestConveyor, ZuulRequestConveyor>()
                .WithResolveNamedParameter<IRequestConveyor>(Zuul)
                .WithResolveNamedParameter<IApiRequestManager>(Zuul);

            // Both decorators are registered over the IZuulRequestConveyor service, so they wrap
            // ZuulRequestConveyor instead of replacing it.
            builder.RegisterDecorator<IZuulRequestConveyor, GatewayZuulConveyorDecorator>();
            builder.RegisterDecorator<IZuulRequestConveyor, DataCollectorZuulConveyorDecorator>();

            builder.Register<IRequestConveyor, BingoRequestConveyor>()
                .Keyed(Zuul)
                .WithParameter(new CustomParameter(typeof(IRequestConveyorStep[]), c => c.Resolve<IZuulRequestConveyorStep[]>()))
                .WithResolveNamedParameter<IApiRequestManager>(Zuul);

            

            // IApiRequestManager

            builder.Register<IApiRequestManager, ApiRequestManager>()
                .Keyed(Zuul)
                .WithResolveNamedParameter<IApiUriResolver>(Zuul)
                .WithResolveNamedParameter<IHttpClientConfigurator>(Zuul)
                .InstancePerLifetimeScope();

            // IApiUriResolver

            builder.Register<IApiUriResolver, UriResolver>()
                .Keyed(Zuul)
                .WithResolveNamedParameter<IServerSettings>(Zuul);

            // IServerSettings

            builder.Register<IZuulServerServerSettings, ZuulServerSettings>();

            // The keyed IServerSettings resolves the unkeyed IZuulServerServerSettings, so both
            // requests end up at the ZuulServerSettings registration.
            builder.RegisterDelegate<IServerSettings>(c => c.Resolve<IZuulServerServerSettings>())
                .Keyed(Zuul);

            // IHttpClientConfigurator

            builder.Register<IHttpClientConfigurator, ZuulHttpClientConfigurator>()
                .Keyed(Zuul);


            builder.Register<GatewayHttpMessageDelegatingHandler>();
            builder.Register<IGatewayCommunicationMiddleware, GatewayCommunicationMiddleware>();
            // The error processor resolves only inside a lifetime scope tagged "Authenticated",
            // and that scope holds one shared instance.
            builder.Register<IGatewayErrorProcessor, GatewayErrorProcessor>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
