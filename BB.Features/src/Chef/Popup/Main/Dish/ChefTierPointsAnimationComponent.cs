/*
 * Writes a tier-points reward total into every 'tier_pts' text field under the 'cooking' node,
 * then switches the 'dish_mc' control to its 'reward_tier' state and returns the task of that
 * state change.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefTierPointsAnimationComponent : IChefTierPointsAnimationComponent
    {
        private readonly List<AbstractTextRendererNode> _animationRewardTextFields;
        private readonly IControlComponentHolder _dishNode;

        public ChefTierPointsAnimationComponent(ContainerNode rootNode)
        {
            _animationRewardTextFields = rootNode.FindById<AbstractNode>("cooking")
                .FindAllById<AbstractTextRendererNode>("tier_pts");
            _dishNode = rootNode.FindById<IControlComponentHolder>("dish_mc");
        }

        public Task AnimateRewardTextAsync(long rewardAmount)
        {
            var rewardAmountText = rewardAmount.ToCommaSeparatedString();
            // Every matching text field gets the same formatted string, so the number appears
            // wherever the layout repeats it.
            _animationRewardTextFields.ForEach(t => t.SetText(rewardAmountText));

            return _dishNode.ToStateAsync("reward_tier");
        }
    }
}
