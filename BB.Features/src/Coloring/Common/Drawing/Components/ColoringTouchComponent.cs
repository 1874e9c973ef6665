/*
 * Narrows a widget's touch hit test so that a point must also lie inside an optional area node.
 */
namespace BB.Features.Coloring.Common.Drawing.Components {
    using BB.Features.Utils;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class ColoringTouchComponent : TouchableWidgetComponent {
        private AbstractNode _areaNode;

        public ColoringTouchComponent(WidgetNode widgetNode) : base(widgetNode, true) {
        }

        public void SetAreaNode(AbstractNode areaNode) {
            _areaNode = areaNode;
        }

        protected override bool IsInPoint(WidgetNode widgetNode, Point point) {
            if (base.IsInPoint(widgetNode, point)) {
                // With no area node set, any point inside the widget counts as a hit; otherwise
                // the area node's own check against its bounding rect decides.
                return _areaNode?.IsInPoint(point, _areaNode.BoundingRect) ?? true;
            }
            return false;
        }
    }
}
