/*
 * A horizontal scroll area whose content is a stack of layers, each a container with its own draw
 * order. The main layer is created at order 0 and registered with the visibility handler, while
 * other layers are registered only on request. The viewport and touch area follow the screen
 * projection, set once at construction and again on each ScreenChanged. UpdateContentSize widens
 * the content to the rightmost child edge of the main layer but never shrinks it. Dispose disposes
 * the handler, unsubscribes from the screen manager and removes every layer created here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.World.Islands.Views
{
    public class IslandsScrollAreaNode : ScrollAreaNode
    {
        private readonly ScreenManager _screenManager;
        private readonly List<ContainerNode> _layers;
        private readonly ScrollAreaHorizontalVisibilityHandlerComponent _visibilityHandler;


        public IslandsScrollAreaNode(Game game, ScreenManager screenManager) 
            : base(game, Size.Empty, 0)
        {
            _screenManager = screenManager;
            _layers = new List<ContainerNode>();
            _visibilityHandler = new ScrollAreaHorizontalVisibilityHandlerComponent(this, 0.1f);
            
            MainLayer = CreateLayer(drawOrder: 0, handleVisibility: true);
            
            _screenManager.ScreenChanged += OnScreenChanged;
            // Calling the handler once here sizes the viewport before any screen change happens.
            OnScreenChanged();
        }


        public event Action ViewportSizeChanged = () => { };
        public event Action ContentSizeChanged = () => { };

        
        public ContainerNode MainLayer { get; }


        /// <summary>
        /// A layer whose children the visibility handler leaves alone (the scroll view's
        /// background and foreground layers).
        /// </summary>
        public ContainerNode CreateLayer(int drawOrder) => CreateLayer(drawOrder, false);

        /// <summary>
        /// Each layer is kept in _layers so Dispose can remove it from the content, whether or not
        /// it was registered with the visibility handler.
        /// </summary>
        public ContainerNode CreateLayer(int drawOrder, bool handleVisibility)
        {
            ContainerNode layer = new ContainerNode(Game) { DrawOrder = drawOrder };
            _layers.Add(layer);
            AddContent(layer);

            if (handleVisibility)
            {
                _visibilityHandler.Register(layer);
            }

            return layer;
        }


        public void AddToMainLayer(AbstractNode child)
        {
            MainLayer.AddChild(child);
        }


        public void RemoveFromMainLayer(AbstractNode child, ComponentRemoveMode mode)
        {
            MainLayer.RemoveChild(child, mode);
        }


        public void UpdateContentSize()
        {
            // Max throws if the main layer has no children. For example, a child at x 900 with
            // width 300 gives 1200. If the content is 1000 wide, it becomes 1200 by the projection
            // height and ContentSizeChanged fires; a smaller result changes nothing.
            float width = MainLayer.Children.Max(c => c.TransformModel.PositionX + c.BoundingRect.Width);
            if (width > (float)this.ContentSize.Width)
            {
                ContentSize = new Size((int)width, (int)_screenManager.Projection.Height);
                ContentSizeChanged();
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _visibilityHandler.Dispose();
                _screenManager.ScreenChanged -= OnScreenChanged;

                // The layers are removed only after the visibility handler has been disposed.
                foreach (ContainerNode layer in _layers)
                {
                    RemoveContent(layer, ComponentRemoveMode.Standard);
                }
            }

            base.Dispose(disposing);
        }


        private void OnScreenChanged()
        {
            RectangleF projection = _screenManager.Projection;
            // The projection's float size is truncated to whole pixels, for both the viewport and
            // the touchable area.
            Size size = new Size((int)projection.Width, (int)projection.Height);
            ViewportSize = size;
            TouchableArea = new Rectangle(size);
            ViewportSizeChanged();
        }
    }
}
