/*
 * Builds a map from area id to touchable area component from nodes whose ids start with "draw_".
 * Each component is paired with a "touch_" widget of the same id, and every area's click is raised
 * again as AreaClicked with that component. Callers can list areas, look one up, reset all
 * touches, or give every area the same area node to restrict hit tests.
 */
namespace BB.Features.Coloring.Common.Drawing.Views {
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.Common;
    using BB.Features.Coloring.Common.Drawing.Components;
    using BB.Features.SaveUpGame;
    using BB.MonosyneExt;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using System.Collections.Generic;

    internal class ColoringDrawingTouchView : ColoringDrawingViewBase, IColoringDrawingTouchView {
        private readonly Dictionary<int, ColoringDrawingAreaTouchComponent> _areaComponents;

        public event System.Action<IColoringDrawingAreaTouchComponent> AreaClicked = _ => { };             

        public ColoringDrawingTouchView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager) {
            // The id passed to the factory builds both names; id 3, for example, gives draw_3 and
            // touch_3. The third delegate subscribes to each component's Clicked once it is
            // created.
            _areaComponents = _rootNode.CreateDictionary("draw_", (int id, AbstractNode node) => 
                new ColoringDrawingAreaTouchComponent(id, $"draw_{id}", node,
                    _rootNode.FindByIdAndVerify<WidgetNode>($"touch_{id}")),
                (_, c) => c.Clicked += () => AreaClicked(c));
        }

        public IEnumerable<IColoringDrawingAreaTouchComponent> GetDrawingAreaComponents() {
            return _areaComponents.Values;
        }

        public IColoringDrawingAreaTouchComponent GetDrawingAreaComponent(int areaId) {
            // The dictionary indexer throws KeyNotFoundException for an id with no area.
            return _areaComponents[areaId];
        }

        public void UntouchAreas() {
            _areaComponents.Values.ForEach(c => c.Untouch());
        }

        public void SetAreaNode(AbstractNode areaNode) {
            _areaComponents.Values.ForEach(c => c.SetAreaNode(areaNode));
        }
    }
}
