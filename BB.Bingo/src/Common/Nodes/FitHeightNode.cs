/*
 * Wraps one child node and scales it uniformly so its bounding height matches the current
 * projection height. The constructor subscribes to display-mode changes and Dispose unsubscribes.
 * The fit is applied once at initialization and again on each reported mode change. With centering
 * enabled, the child is also moved so its origin sits at the projection's horizontal middle and
 * top edge.
 */
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Nodes {
    public class FitHeightNode : ContainerNode {
        private readonly AbstractNode _rootNode;
        private bool _verticalCenteringEnabled;

        public FitHeightNode(AbstractNode rootNode) : base(rootNode.Game) {
            _rootNode = rootNode;
            AddChild(_rootNode);

            Game.GameView.DisplayModeChange += OnDisplayModeChange;
        }

        public FitHeightNode WithVerticalCentering() {
            _verticalCenteringEnabled = true;

            return this;
        }

        protected override void OnInitialize() {
            base.OnInitialize();

            // Applies the fit at initialization instead of waiting for the next mode-change event.
            OnDisplayModeChange(Game.GameView.CurrentDisplayMode);
        }

        protected override void Dispose(bool disposing) {
            Game.GameView.DisplayModeChange -= OnDisplayModeChange;
            base.Dispose(disposing);
        }

        private void OnDisplayModeChange(DisplayMode displayMode) {
            var projection = Game.GetCurrentProjection();
            // Example: a projection height of 1080 and a bounding height of 540 give a scale of 2
            // on both axes.
            var scale = projection.Height / _rootNode.BoundingRect.Height;

            _rootNode.TransformModel.Scale = new Vector2D(scale, scale);

            if (_verticalCenteringEnabled) {
                var halfProjectionWidth = projection.Width / 2;
                var nodeCentralPoint = new Vector2D(projection.X + halfProjectionWidth, projection.Y);

                // The target point is in world coordinates, so it is converted to this container's
                // local space before being assigned to the child.
                _rootNode.TransformModel.Position = CalculateWorldToLocal(nodeCentralPoint);
            }
        }
    }
}
