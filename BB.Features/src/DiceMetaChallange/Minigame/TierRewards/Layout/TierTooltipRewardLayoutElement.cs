/*
 * Sizes a tooltip reward node to a fixed height while keeping its aspect ratio. The preferred size
 * is worked out from the node's bounding rect, not taken from its real size, and stretching is
 * uniform.
 */
using Monosyne.Renderers;
using Monosyne.Scene.V3.Layout;
using Monosyne;

namespace BB.Features.DiceMetaChallange.Minigame.TierRewards.Layout
{
    internal class TierTooltipRewardLayoutElement : BoundsLayoutElement
    {
        private readonly float _maxHeight;

        public TierTooltipRewardLayoutElement(float maxHeight)
        {
            _maxHeight = maxHeight;
            StretchMode = StretchMode.Uniform;
            PrefferedFromReal = false;
        }

        protected override void GetPrefferedSize(out SizeF sizeF)
        {
            // For example, a 40×20 node with max height 60 gives 120×60. With no node or an empty
            // rect, the size is empty.
            sizeF = Node != null && !Node.BoundingRect.IsEmpty()
                ? new SizeF(Node.BoundingRect.Width * _maxHeight / Node.BoundingRect.Height, _maxHeight)
                : SizeF.Empty;
        }
    }
}
