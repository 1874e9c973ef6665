/*
 * Builds a map from area id to drawing area component, without touch handling, from nodes with the
 * "draw_" prefix, and exposes listing and lookup by id.
 */
namespace BB.Features.Coloring.Common.Drawing.Views {
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.Common;
    using BB.Features.Coloring.Common.Drawing.Components;
    using BB.Features.SaveUpGame;
    using BB.Utils;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using System.Collections.Generic;

    internal class ColoringDrawingView : ColoringDrawingViewBase, IColoringDrawingView {
        private readonly Dictionary<int, ColoringDrawingAreaComponent> _areaComponents;

        public ColoringDrawingView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base (rootNode, contentManager) {
            // Each component gets its own node and the state-holder id draw_ plus its id; id 7,
            // for example, gives draw_7.
            _areaComponents = _rootNode.CreateDictionary("draw_", (int id, AbstractNode node) => new ColoringDrawingAreaComponent($"draw_{id}", node));
        }

        public IEnumerable<IColoringDrawingAreaComponent> GetDrawingAreaComponents() {
            return _areaComponents.Values;
        }

        public IColoringDrawingAreaComponent GetDrawingAreaComponent(int areaId) {
            // Throws KeyNotFoundException when no area has this id.
            return _areaComponents[areaId];
        }
    }
}
