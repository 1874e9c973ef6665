/*
 * Horizontal scroll view of island scenes, centered on screen. It reports the scroll position as a
 * fraction of the scrollable range, and it converts between pixel offsets and an island plus a
 * fraction of that island's width. The island list holds the views in the order they were added.
 * The controller uses the two conversions to keep the same spot in view while islands are added.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Size = Monosyne.Size;

namespace BB.App.Facelift.World.View
{
    public class IslandsScrollView : ContentViewBase, IIslandsScrollView
    {
        private readonly ScreenAlignmentNode _alignmentNode;
        private readonly IslandScrollAreaNode _islandScrollAreaNode;
        private readonly List<IIslandView> _islands;

        public IslandsScrollView(Game game, ScreenManager screenManager)
        {
            _alignmentNode = new ScreenAlignmentNode(game) {HAlignment = HAlignment.Center};
            _islandScrollAreaNode = new IslandScrollAreaNode(game, screenManager);
            _alignmentNode.AddChild(_islandScrollAreaNode);
            _islands = new List<IIslandView>();
            _islandScrollAreaNode.Scroll += OnScroll;
            // Viewport and content size changes shift the scrollable range, so they raise the
            // normalized offset just as scrolling does.
            _islandScrollAreaNode.ViewportSizeChanged += RiseScrollOffsetChanged;
            _islandScrollAreaNode.ContentSizeChanged += RiseScrollOffsetChanged;
        }

        public event Action<float> ScrollOffsetChanged = a => {};

        public override ContainerNode Content => _alignmentNode;

        public void AddIsland(IIslandView view)
        {
            _islandScrollAreaNode.AddContent(view.Content);
            _islands.Add(view);
        }

        public void RemoveIsland(IIslandView view)
        {
            _islands.Remove(view);
            _islandScrollAreaNode.RemoveContent(view.Content);
        }

        /// <summary>
        /// Finds the island whose horizontal span holds the content offset. For example, an island
        /// at x 1000 with width 500 and an offset of 1250 gives a fraction of 0.5. The bounds are
        /// inclusive, so an offset on a shared edge matches the earlier island in the list.
        /// </summary>
        public bool TryGetIslandOffset(out IIslandView view, out float offset)
        {
            view = null;
            offset = 0;
            float position = _islandScrollAreaNode.ContentOffset.X;
            foreach (IIslandView islandView in _islands)
            {
                AbstractNode content = islandView.Content;
                float left = content.TransformModel.PositionX;
                int width = content.BoundingRect.Width;
                if (position >= left && position <= left + width)
                {
                    view = islandView;
                    offset = (position - left) / width;
                    break;
                }
            }

            return view != null;
        }

        /// <summary>
        /// Inverse of TryGetIslandOffset: an island at x 1000, width 500 and fraction 0.5 scrolls
        /// to 1250. Islands not in the view are rejected.
        /// </summary>
        public bool TrySetIslandOffset(IIslandView view, float offset)
        {
            if (!_islands.Contains(view))
            {
                return false;
            }

            AbstractNode content = view.Content;
            float left = content.TransformModel.PositionX;
            int width = content.BoundingRect.Width;
            float position = left + width * offset;
            _islandScrollAreaNode.SetScrollOffset(position);
            return true;
        }

        protected override void OnDispose()
        {
            _islandScrollAreaNode.ContentSizeChanged -= RiseScrollOffsetChanged;
            _islandScrollAreaNode.ViewportSizeChanged -= RiseScrollOffsetChanged;
            _islandScrollAreaNode.Scroll -= OnScroll;
            _alignmentNode.RemoveChild(_islandScrollAreaNode, ComponentRemoveMode.WithDispose);
        }

        private void OnScroll(Vector2D offset)
        {
            RiseScrollOffsetChanged();
        }

        /// <summary>
        /// Offset over scrollable width: an offset of 600 with content 2000 and viewport 800 gives
        /// 600 / 1200 = 0.5, so 0 is the left end and 1 the right end.
        /// </summary>
        private void RiseScrollOffsetChanged()
        {
            float offset = _islandScrollAreaNode.ContentOffset.X /
                           (_islandScrollAreaNode.ContentSize.Width - _islandScrollAreaNode.ViewportSize.Width);
            ScrollOffsetChanged(offset);
        }
    }
}
