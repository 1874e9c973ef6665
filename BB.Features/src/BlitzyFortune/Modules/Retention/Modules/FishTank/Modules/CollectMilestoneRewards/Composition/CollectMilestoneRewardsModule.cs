/*
 * Registers the milestone-reward collect feature with the container: its controller, path
 * resolver, view factory and view. The view is registered as externally owned, and the
 * controller's OnDispose disposes the view it holds.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Composition
{
    internal class CollectMilestoneRewardsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<CollectMilestoneRewardsController>();

            // One registration exposes the resolver under both interfaces, so anything asking for
            // the bundle id gets the same implementation as the path resolver.
            container.Register<ICollectMilestoneRewardsPathResolver, CollectMilestoneRewardsPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();
            container.Register<ICollectMilestoneRewardsViewFactory, CollectMilestoneRewardsViewFactory>();
            container.Register<ICollectMilestoneRewardsView, CollectMilestoneRewardsView>().ExternallyOwned();
        }
    }
}
