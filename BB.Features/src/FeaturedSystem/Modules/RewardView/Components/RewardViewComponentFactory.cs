/*
 * Builds a RewardViewComponent from a server ComponentDto. The DTO's reward is converted by
 * IRewardConverter and wrapped in a RewardViewModel with string.Empty as its second argument. A
 * DTO without a reward throws InvalidComponentException instead of producing a component.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Rewards.Converters;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Components
{
    public class RewardViewComponentFactory : ComponentFactoryBase
    {
        private readonly IRewardConverter _rewardConverter;

        public RewardViewComponentFactory(IComponentActionsFactory actionsFactory, IRewardConverter rewardConverter) : base(actionsFactory)
        {
            _rewardConverter = rewardConverter;
        }

        public override ComponentType SupportedComponent => ComponentType.RewardView;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var data = component.data;
            // The check runs before conversion, so a null reward never reaches the converter and
            // the error names the RewardView type.
            if (data.reward == null)
            {
                throw new InvalidComponentException(ComponentType.RewardView, $"{nameof(ComponentType.RewardView)} component should have a RewardModel!");
            }

            var rewardConfig = _rewardConverter.Convert(data.reward);

            return new RewardViewComponent(new RewardViewModel(rewardConfig, string.Empty));
        }
    }
}
