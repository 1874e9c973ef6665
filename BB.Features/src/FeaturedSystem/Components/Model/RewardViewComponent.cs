/*
 * Reward view component that exposes its RewardViewModel through a read-only field set at
 * construction.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class RewardViewComponent : ComponentModel
    {
        public readonly RewardViewModel Model;

        public RewardViewComponent(RewardViewModel model)
			: base(ComponentType.RewardView)
        {
            Model = model;
        }
    }
}
