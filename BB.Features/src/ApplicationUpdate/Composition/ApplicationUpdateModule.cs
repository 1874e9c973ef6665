/*
 * Wires the application update feature. GetApplicationUpdateAccessTokenCommand is bound to its own
 * class, while the service, token repository, settings, API, update command and preload command
 * resolve to classes from the Stubs namespace, which report no update and do nothing.
 */
using BB.Features.ApplicationUpdate.Commands;
using BB.Features.ApplicationUpdate.Stubs;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.ApplicationUpdate.Composition
{
    internal sealed class ApplicationUpdateModule : ICompositionModule
    {
        public void Load( ContainerBuilder container )
        {
            // The service and the token repository get one instance per lifetime scope tagged
            // "Authenticated", so the cached token is shared within that scope and discarded with
            // it.
            container.Register<IApplicationUpdateService, ApplicationUpdateServiceStub>()
                     .InstancePerMatchingLifetimeScope( "Authenticated" );
            container.Register<IApplicationUpdateAccessTokenRepository, ApplicationUpdateAccessTokenRepositoryStub>()
                     .InstancePerMatchingLifetimeScope( "Authenticated" );
            container.Register<IApplicationUpdateSettings, ApplicationUpdateSettingsStub>();
            container.Register<IApplicationUpdateAccessTokenApi, ApplicationUpdateAccessTokenApiStub>();
            container.Register<IGetApplicationUpdateAccessTokenCommand, GetApplicationUpdateAccessTokenCommand>();
            container.Register<IUpdateApplicationCommand, UpdateApplicationCommandStub>();
            container.Register<IPreloadApplicationUpdateCommand, PreloadApplicationUpdateCommandStub>();
        }
    }
}
