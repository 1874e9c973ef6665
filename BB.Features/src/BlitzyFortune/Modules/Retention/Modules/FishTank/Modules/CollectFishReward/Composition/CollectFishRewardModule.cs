/*
 * Registers the collect-fish-reward controller, path resolvers, view and animation factories, and
 * views with the IoC container.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Composition
{
    internal class CollectFishRewardModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<CollectFishRewardController>();
            
            // Each resolver is also exposed as IBlitzyFortuneBundleIdProvider, so code that
            // resolves that shared interface gets these bundle ids too.
            container.Register<ICollectFishRewardPopupPathResolver, CollectFishRewardPopupPathResolver>().As<BB.Features.BlitzyFortune.Common.IBlitzyFortuneBundleIdProvider>();
            container.Register<ICollectFishRewardParticlesViewPathResolver, CollectFishRewardParticlesViewPathResolver>().As<BB.Features.BlitzyFortune.Common.IBlitzyFortuneBundleIdProvider>();
            
            container.Register<ICollectFishRewardViewFactory, CollectFishRewardViewFactory>();
            
            // The container does not dispose either view. The controller disposes the popup itself
            // in OnDispose, and the particles view lives under the popup's placeholder.
            container.Register<ICollectFishRewardView, CollectFishRewardView>().ExternallyOwned();
            container.Register<ICollectFishRewardParticlesView, CollectFishRewardParticlesView>().ExternallyOwned();
            container.Register<ICollectFishRewardAnimationFactory, CollectFishRewardAnimationFactory>();
        }
    }
}
