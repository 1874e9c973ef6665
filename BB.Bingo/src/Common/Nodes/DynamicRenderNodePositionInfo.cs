/*
 * Supplies a render-node position that is recomputed on every read by invoking the delegate given
 * at construction, so it follows whatever that delegate reads.
 */
using System;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Nodes {
    public class DynamicRenderNodePositionInfo : RenderNodePositionInfoBase {
        private readonly Func<Vector2D> _getPositionFunc;

        public DynamicRenderNodePositionInfo(AbstractNode node, Func<Vector2D> getPositionFunc, string resourceTag) : base(node, resourceTag) {
            _getPositionFunc = getPositionFunc;
        }

        public override Vector2D Position => _getPositionFunc();
    }
}
