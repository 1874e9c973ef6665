/*
 * Wraps content in a single layout slot whose element sizes it to the given maximum height.
 * Setting the content hands the node to that element, which measures it from then on.
 */
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.DiceMetaChallange.Minigame.TierRewards.Layout
{
    internal class TierTooltipRewardLayoutNode : LayoutElementContentNode<AbstractNode, TierTooltipRewardLayoutElement>
    {
        public TierTooltipRewardLayoutNode(Game game, float maxSize) : base(game, new TierTooltipRewardLayoutElement(maxSize), 1)
        {
        }

        protected override void SetContentInternal(AbstractNode content)
        {
            LayoutElement.Node = content;
        }
    }
}
