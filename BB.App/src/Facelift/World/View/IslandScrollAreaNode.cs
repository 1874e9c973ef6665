/*
 * Scroll area for the islands whose viewport follows the screen projection. Its content width
 * grows to the right edge of its widest child. Each change raises an event for the scroll view to
 * recompute its offset.
 */
using System;
using System.Linq;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Size = Monosyne.Size;

namespace BB.App.Facelift.World.View
{
    public class IslandScrollAreaNode : ScrollAreaNode
    {
        private readonly ScreenManager _screenManager;

        public IslandScrollAreaNode(Game game, ScreenManager screenManager) : base(game, Monosyne.Size.Empty, 0)
        {
            _screenManager = screenManager;
            _screenManager.ScreenChanged += OnScreenChanged;
            ContentView.ComponentAdded += OnComponentAdded;
            // Called once here so the viewport matches the screen before any screen change is
            // reported.
            OnScreenChanged();
        }

        public event Action ViewportSizeChanged = () => { };

        public event Action ContentSizeChanged = () => { };

        public void SetScrollOffset(float offset)
        {
            ContentOffset = new Vector2D(offset, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _screenManager.ScreenChanged -= OnScreenChanged;
                ContentView.ComponentAdded -= OnComponentAdded;
            }

            base.Dispose(disposing);
        }

        private void OnScreenChanged()
        {
            var projection = _screenManager.Projection;
            ViewportSize = new Size((int)projection.Width, (int)projection.Height);
            ViewportSizeChanged();
        }

        /// <summary>
        /// Width is the largest child right edge: children at x 0 width 800 and x 800 width 600
        /// give 1400. This handler only enlarges the content, and the height follows the
        /// projection.
        /// </summary>
        private void OnComponentAdded(AbstractNode node)
        {
            float width = ((AbstractNode) ContentView)
                .Children
                .Max(c => c.TransformModel.PositionX + c.BoundingRect.Width);
            if (width > ContentSize.Width)
            {
                ContentSize = new Size((int) width, (int) _screenManager.Projection.Height);
                ContentSizeChanged();
            }
        }
    }
}
