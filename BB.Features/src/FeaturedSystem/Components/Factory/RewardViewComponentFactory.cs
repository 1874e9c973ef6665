/*
 * Builds a reward view component by converting the DTO's reward data into a model and wrapping it
 * in a RewardViewModel, with an empty string as the second argument.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.Rewards.Converters;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class RewardViewComponentFactory : ComponentFactoryBase
    {
        public RewardViewComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.RewardView;

        protected override ComponentModel Create(Dto.ComponentDto component, ComponentModel parent)
        {
            // A missing reward is rejected up front, so the converter is never called with null.
            if (component.data.reward == null)
            {
                throw new InvalidComponentException(ComponentType.RewardView, "RewardView component should have a RewardModel!");
            }

            var rewardModel = new RewardViewModel(RewardDataConverter.ToModel(component.data.reward), string.Empty);

			return new RewardViewComponent(rewardModel);
        }
    }
}
