/*
 * Builds a MultiRewardViewComponent from a component DTO after validating it, throwing
 * InvalidComponentException at the first failed check. The JSON config is deserialized into a
 * RewardViewGameConfig, and each reward view DTO is converted into a RewardViewModel that pairs a
 * converted reward with its label.
 */
using System.Linq;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Components
{
    public class MultiRewardViewComponentFactory : ComponentFactoryBase
    {
        private readonly IGameConfigConverter _gameConfigConverter;
        private readonly IRewardConverter _rewardConverter;

        public MultiRewardViewComponentFactory(IComponentActionsFactory actionsFactory, IGameConfigConverter gameConfigConverter, IRewardConverter rewardConverter) :
            base(actionsFactory)
        {
            _gameConfigConverter = gameConfigConverter;
            _rewardConverter = rewardConverter;
        }

        public override ComponentType SupportedComponent => ComponentType.MultiRewardView;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            // Checks run in order: reward views present, JSON present, JSON deserializes to a
            // non-null config, then a fonts path whenever external fonts are on.
            if (component.data.reward_views == null)
            {
                throw new InvalidComponentException(SupportedComponent, "MultiRewardView component should have a RewardModel!");
            }

            if (component.data.json_data == null)
            {
                throw new InvalidComponentException(SupportedComponent, "MultiRewardView component should have a JsonData!");
            }

            var rewardViewGameConfig = _gameConfigConverter.Deserialize<FeaturedSystem.Views.RewardViewGameConfig>(component.data.json_data);
            if (rewardViewGameConfig == null)
            {
                throw new InvalidComponentException(SupportedComponent, "MultiRewardView has wrong config: " + component.data.json_data);
            }

            // Example: use_external_fonts true with fonts_path null or "" throws; with the flag
            // false, an empty path is accepted.
            if (rewardViewGameConfig.use_external_fonts && string.IsNullOrEmpty(rewardViewGameConfig.fonts_path))
            {
                throw new InvalidComponentException(SupportedComponent, "MultiRewardView has wrong config: use_external_fonts = true but fonts_path is empty");
            }
            
            var rewardViewModels = component.data.reward_views
                .Select(dto => new RewardViewModel(_rewardConverter.Convert(dto.reward), dto.label))
                .ToArray(component.data.reward_views.Length);
            
            // A reward_views array that is present but has zero length yields an empty array and
            // fails here, even though the null check above passed.
            if(rewardViewModels.IsNullOrEmpty())
            {
                throw new InvalidComponentException(SupportedComponent, "MultiRewardView component has empty rewards list!");
            }

            return new MultiRewardViewComponent(rewardViewModels, rewardViewGameConfig);
        }
    }
}
