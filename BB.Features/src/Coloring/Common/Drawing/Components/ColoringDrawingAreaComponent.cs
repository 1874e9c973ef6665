/*
 * Shows one drawing area in one of three states (solid color, pattern texture or empty) by
 * switching a state holder and then setting a color node or hosting a pattern view. The last
 * painter applied is kept in Painter, and IsPainted is true while one is set. Every draw or clear
 * first detaches and disposes any hosted pattern view, so at most one pattern view is attached at
 * a time.
 */
namespace BB.Features.Coloring.Common.Drawing.Components {
    using BB.Assets;
    using BB.Features.Coloring.Common.Models.Palette;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal class ColoringDrawingAreaComponent : IColoringDrawingAreaComponent {
        private readonly IControlComponentHolder _painterStates;
        private readonly AbstractNode _colorNode;
        private readonly ContainerNode _patternPlaceholder;

        private IContentView _patternView;

        public ColoringDrawingAreaComponent(string nodeId, AbstractNode rootNode) {
            // The state holder is found under the given id, while the color and pattern nodes use
            // fixed ids searched under the same root.
            _painterStates = rootNode.FindById<IControlComponentHolder>(nodeId).VerifyElementNotNull(nodeId);
            _colorNode = rootNode.FindById("color_data").VerifyElementNotNull("color_data");
            _patternPlaceholder = rootNode.FindById<ContainerNode>("pattern_ph").VerifyElementNotNull("pattern_ph");
        }

        public bool IsPainted => Painter != null;

        public ColoringPainterModelBase Painter { get; private set; }

        public void DrawColor(ColoringPainterColorModel painter) {
            Painter = painter;
            RemovePattern();
            _painterStates.ToState("solid");
            // Only the color node changes here; the earlier RemovePattern call is what clears a
            // texture left by a previous pattern draw.
            _colorNode.TransformModel.Color = painter.Color;
        }

        public void DrawPattern(ColoringPainterPatternModel painter, IContentView patternView) {
            Painter = painter;
            RemovePattern();
            _patternView = patternView;
            _painterStates.ToState("texture");
            // The area now owns patternView: the next draw or clear detaches and disposes it.
            _patternPlaceholder.AddChild(_patternView);
        }

        public void ClearDrawing() {
            Painter = null;
            RemovePattern();
            _painterStates.ToState("empty");
        }

        private void RemovePattern() {
            // RemoveChild runs even when no view is held, as on the first draw; nulling the field
            // afterwards keeps the same view from being disposed twice.
            _patternPlaceholder.RemoveChild(_patternView);
            _patternView?.Dispose();
            _patternView = null;
        }
    }
}
