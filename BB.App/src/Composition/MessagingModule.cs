/*
 * Exposes the Messenger and ServiceLifecycle properties of the resolved IMessagingService as
 * services; ExternallyOwned keeps the container from disposing them.
 */
using BB.Messaging;
using Ioc;

using BB.Features.Composition.Infra;

namespace BB.App.Composition
{
    internal class MessagingModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterDelegate(r => r.Resolve<IMessagingService>().Messenger)
                .ExternallyOwned();
            container.RegisterDelegate(resolver => resolver.Resolve<IMessagingService>().ServiceLifecycle)
                .ExternallyOwned();
        }
    }
}
