/*
 * Plays the reward step of the dish animation. The amount is written into every text node with id
 * "reward" under the "cooking" node, then the dish node switches to its "reward" state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefCreditsAnimationComponent : IChefCreditsAnimationComponent
    {
        private readonly IControlComponentHolder _dishNode;
        private readonly List<AbstractTextRendererNode> _animationRewardTextFields;

        public ChefCreditsAnimationComponent(ContainerNode rootNode)
        {
            _dishNode = rootNode.FindById<IControlComponentHolder>("dish_mc");
            _animationRewardTextFields = rootNode.FindById<AbstractNode>("cooking")
                .FindAllById<AbstractTextRendererNode>("reward");

        }

        public Task AnimateRewardTextAsync(long rewardAmount)
        {
            var rewardAmountText = rewardAmount.ToCommaSeparatedString();
            _animationRewardTextFields.ForEach(t => t.SetText(rewardAmountText));

            // The text is set first so the state change shows the new amount; the returned task
            // tracks that state change.
            return _dishNode.ToStateAsync("reward");
        }
    }
}
