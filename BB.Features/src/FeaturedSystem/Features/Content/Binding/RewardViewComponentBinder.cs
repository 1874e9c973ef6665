/*
 * Binds a reward view component into a container node whose content is produced by the reward
 * presenter.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class RewardViewComponentBinder : ComponentBinderBase<RewardViewComponent>
    {
        private readonly IRewardViewPresenter _rewardViewPresenter;

        public RewardViewComponentBinder(IRewardViewPresenter rewardViewPresenter)
            : base(ComponentType.RewardView)
        {
            _rewardViewPresenter = rewardViewPresenter;
        }

        protected override Task OnBindAsync(
            RewardViewComponent component,
            IFeaturedViewFacade viewFacade,
            IComponentsBindingContext bindingContext)
        {
            // The facade supplies the container node and a token to the callback, which adds the
            // component's Model before calling the presenter; the bind task is the one the facade
            // returns.
            return viewFacade.SetupContainerViewAsync(component.Type,
                component.Name,
                (rewardNode, token) => _rewardViewPresenter.PresentRewardAsync(rewardNode, component.Model, token));
        }
    }
}
