/*
 * Container that scales itself to the current display mode: a Scaler built from the scale and
 * aspect-ratio arrays computes the scale. It is applied once in the constructor and again on every
 * DisplayModeChange, and disposal unsubscribes from that event.
 */
using Monosyne.Platform;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes
{
    public class ScalableNode : ContainerNode
    {
        public readonly float[] Scales;
        public readonly float[] Ratios;
        private readonly Scaler _scaler;

        /// <summary>
        /// The defaults give scales {0.8, 1} and aspect ratios {4/3, 1.5} as two-element arrays.
        /// </summary>
        public ScalableNode(Monosyne.Game game, float minScale = 0.8f, float maxScale = 1f, float minAspectRatio = 4f / 3f, float maxAspectRatio = 1.5f, int capacity = 0) 
            : this(game, new[] { minScale, maxScale }, new[] { minAspectRatio, maxAspectRatio }, capacity)
        {
        }
        
        public ScalableNode(Monosyne.Game game, float[] scales, float[] ratios, int capacity = 0) : base(game, capacity)
        {
            _scaler = new Scaler(scales, ratios);
            Scales = scales;
            Ratios = ratios;

            OnDisplayModeChange(game.GameView.CurrentDisplayMode);
            game.GameView.DisplayModeChange += OnDisplayModeChange;
        }

        private void OnDisplayModeChange(DisplayMode displayMode)
        {
            TransformModel.Scale = _scaler.CalculateScale(displayMode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooking here stops the game view from calling into a disposed node on later
                // display-mode changes.
                Game.GameView.DisplayModeChange -= OnDisplayModeChange;
            }
            
            base.Dispose(disposing);
        }
    }
}
