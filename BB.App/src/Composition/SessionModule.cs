/*
 * Registers the session update service with one instance per lifetime scope tagged Authenticated.
 * The instance is shared within that scope and separate across scopes.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Composition
{
    public class SessionModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<SessionUpdateService>()
                     .As<ISessionUpdateService>()
                     .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
