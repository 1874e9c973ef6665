/*
 * Registers the recovery reward filter and a recovery processor that lives once per authenticated
 * lifetime scope and serves as both a check-updates response processor and the recovery event
 * producer.
 */
namespace BB.Features.RewardsRecovery.Composition
{
    using BB.Features.Communication;
    using BB.Features.Composition.Infra;
    using BB.Features.Rewards;
    using Ioc;

    internal class RewardsRecoveryModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IRewardFilter, RewardsRecoveryFilter>();

            builder.Register<RewardsRecoveryProcessor>().As<ICheckUpdatesResponseProcessor>().As<IRewardRecoveryEventProducer>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
        }
    }
}
