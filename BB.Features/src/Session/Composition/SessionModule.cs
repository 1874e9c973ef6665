/*
 * Registers a single shared session event aggregator, exposed through its interface.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Session.Composition
{
    internal class SessionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<SessionEventAggregator>()
                .As<ISessionEventAggregator>()
                .SingleInstance();
        }
    }
}
