/*
 * Scales a wrapped node uniformly so its bounding width fills the projection width, putting the
 * scale on this container rather than on the child. The fit is computed in the constructor and
 * again on each display-mode change. Disposing unsubscribes, then removes and disposes the child.
 */
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Platform;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Nodes {
    internal class FitWidthNode : ContainerNode {
        private readonly AbstractNode _node;

        public FitWidthNode(AbstractNode node) : base(node.Game) {
            _node = node;

            AddChild(_node);

            Game.GameView.DisplayModeChange += OnDisplayModeChange;

            OnDisplayModeChange(Game.GameView.CurrentDisplayMode);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                Game.GameView.DisplayModeChange -= OnDisplayModeChange;

                RemoveChild(_node, ComponentRemoveMode.DisposeComponent);
                _node.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnDisplayModeChange(DisplayMode displayMode) {
            var projection = Game.GetCurrentProjection();

            var scale = projection.Width / _node.BoundingRect.Width;
            var newScale = new Vector2D(scale, scale);

            var oldScale = TransformModel.Scale;

            // Assigns only when the scale really differs, so an unchanged mode leaves the
            // transform untouched.
            if (!Vector2D.Equals(ref oldScale, ref newScale)) {
                TransformModel.Scale = newScale;
            }
        }
    }
}
