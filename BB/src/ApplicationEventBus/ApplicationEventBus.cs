/*
 * Application-wide event bus whose behaviour all comes from the EventBus base, built from the
 * given thread environment and container.
 */
using BB.EventBus;
using Core.Threading;
using Ioc;

namespace BB.ApplicationEventBus
{
    public sealed class ApplicationEventBus : EventBus.EventBus, IApplicationEventBus
    {
        public ApplicationEventBus(IThreadEnvironment environment, IContainer container)
            : base(environment, container)
        {
        }
    }
}
