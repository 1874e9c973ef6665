/*
 * Registers the four multi-reward services in the IoC container. The binder and factory go under
 * the shared component binder and factory interfaces. The presenter and preloader go under their
 * own interfaces, which the binder takes through its constructor.
 */
using BB.Assets;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Modules.MultiReward.Preloading;
using BB.Features.FeaturedSystem.Modules.MultiReward.Views;
using BB.Features.Resources.Remote.Commands;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.MultiReward
{
    public class MultiRewardComponentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentBinder, MultiRewardViewComponentBinder>();
            container.Register<IComponentFactory, MultiRewardViewComponentFactory>();
            container.Register<IMultiRewardViewPresenter, MultiRewardViewPresenter>();
            container.Register<IMultiRewardViewComponentPreloader, MultiRewardViewComponentPreloader>();
        }
    }
}
