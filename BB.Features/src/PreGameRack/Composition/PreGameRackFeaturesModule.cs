/*
 * Registers the pre-game rack event widget state holder. It chooses between the gradual-unlock and
 * plain implementations by whether IGradualUnlockFacade reports SpecialEvents eligible, and keeps
 * one instance per lifetime scope tagged Authenticated.
 */
using BB.Features.Composition.Infra;
using BB.Features.GradualUnlock.EventWidget;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using Ioc;

namespace BB.Features.PreGameRack.Composition
{
    internal class PreGameRackFeaturesModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterBasedOnCondition<IPreGameRackEventWidgetStateHolder,
                GradualUnlockPreGameRackEventWidgetStateHolder,
                PreGameRackEventWidgetStateHolder>(
                c => c.Resolve<IGradualUnlockFacade>().IsFeatureEligible(GradualUnlockFeature.SpecialEvents))
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
