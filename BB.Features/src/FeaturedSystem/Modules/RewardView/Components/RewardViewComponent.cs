/*
 * Component model that holds the RewardViewModel, which the reward-view preloader loads and the
 * presenter renders into the component's container.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Components
{
    public class RewardViewComponent : ComponentModel
    {
        public readonly RewardViewModel Model;

        public RewardViewComponent(RewardViewModel model) : base(ComponentType.RewardView)
        {
            Model = model;
        }
    }
}
