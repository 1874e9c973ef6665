/*
 * Registers the reward-view presenter, preloader, factory and binder with the container, without
 * the SingleInstance used in ProductPurchasesModule. The factory and binder go under the general
 * IComponentFactory and IComponentBinder interfaces.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.RewardView.Components;
using BB.Features.FeaturedSystem.Modules.RewardView.Preloading;
using BB.Features.FeaturedSystem.Modules.RewardView.Views;

namespace BB.Features.FeaturedSystem.Modules.RewardView
{
    public class RewardViewComponentModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.Register<IRewardViewPresenter, RewardViewPresenter>();

            container.Register<IRewardViewComponentPreloader, RewardViewComponentPreloader>();
            container.Register<IComponentFactory, RewardViewComponentFactory>();
            container.Register<IComponentBinder, RewardViewComponentBinder>();
        }
    }
}
