/*
 * Registers the bee services: the reward view factory, the path resolver, and one lives event
 * processor that serves as both dispatcher and producer.
 */
namespace BB.Features.Bee.Composition
{
    using BB.Features.Bee.Common;
    using BB.Features.Bee.ExtraLives;
    using BB.Features.Composition.Infra;
    using Ioc;

    internal class BeeModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Registered once under both interfaces with a per-scope lifetime tied to
            // "Authenticated", so code resolving the dispatcher and code resolving the producer in
            // such a scope get the same processor.
            builder.Register<BeeLivesEventProcessor>()
                .As<IBeeLivesEventDispatcher>()
                .As<IBeeLivesEventProducer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IBeeRewardViewFactory, BeeRewardViewFactory>();
            builder.Register<IBeePathResolver, BeePathResolver>();
        }
    }
}
