/*
 * Adds an integer id, an auto-paint flag and touch handling to a drawing area. When a widget node
 * is given, clicks from its touch component are forwarded through Clicked; without one, Untouch
 * and SetAreaNode do nothing.
 */
namespace BB.Features.Coloring.Common.Drawing.Components {
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class ColoringDrawingAreaTouchComponent : ColoringDrawingAreaComponent, IColoringDrawingAreaTouchComponent {
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event System.Action Clicked = () => { };

        private readonly ColoringTouchComponent _coloringTouchComponent;

        public ColoringDrawingAreaTouchComponent(int id, string nodeId, AbstractNode rootNode, WidgetNode widgetNode) 
            : base(nodeId, rootNode) {
            if (widgetNode != null) {
                _coloringTouchComponent = new ColoringTouchComponent(widgetNode);
                _coloringTouchComponent.Clicked += _ => Clicked();
            }
            Id = id;
        }

        public int Id { get; }

        public bool IsAutoPainted { get; set; }

        public void Untouch() {
            _coloringTouchComponent?.Untouch();
        }

        public void SetAreaNode(AbstractNode areaNode) {
            _coloringTouchComponent?.SetAreaNode(areaNode);
        }
    }
}
