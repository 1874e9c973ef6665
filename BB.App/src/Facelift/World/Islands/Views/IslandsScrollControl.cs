/*
 * Converts between island indices with fractional positions and the scroll offset of the islands
 * scroll view. Every method measures an island by its content's X position and bounding width, in
 * the same horizontal space as ScrollOffset. Islands that IsIslandAligned reports as not placed
 * are skipped or cause a false result. The class keeps no state besides the view it wraps.
 */
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Views;
using BB.MonosyneExt;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandsScrollControl : IIslandsScrollControl
    {
        private readonly IIslandsScrollView _view;

        public IslandsScrollControl(IIslandsScrollView view)
        {
            _view = view;
        }

        public bool TryFocusOnIsland(int index)
        {
            // An island that is not laid out has no meaningful position, so the call reports
            // failure instead of scrolling.
            if (!_view.IsIslandAligned(index)) return false;

            // A duration of -1 makes ScrollToOffset use its default duration.
            _view.FocusOnNode(_view.Islands[index].FocusNode, -1);
            return true;
        }

        public bool TrySetIslandOffset(int index, float offset)
        {
            if (!_view.IsIslandAligned(index)) return false;

            var islandContent = _view.Islands[index].Content;
            var islandPosition = islandContent.TransformModel.PositionX;
            var islandWidth = islandContent.BoundingRect.Width;
            // Offset is a fraction of the island width. With the island at 2000, width 1000 and
            // offset 0.25, the scroll offset is 2250; the ScrollOffset setter then clamps it to
            // the valid range.
            var scrollOffset = islandPosition + islandWidth * offset;

            _view.ScrollOffset = scrollOffset;
            return true;
        }

        public int GetVisibleIslandIndex()
        {
            var scrollOffset = _view.ScrollOffset;
            var islands = _view.Islands;
            // Finds the first placed island whose span contains the scroll offset, that is the
            // viewport's left edge; if none contains it, index 0 is returned.
            for (var i = 0; i < _view.Islands.Count; i++)
            {
                if (!_view.IsIslandAligned(i)) continue;

                var visibleIslandContent = islands[i].Content;
                var islandPosition = visibleIslandContent.TransformModel.PositionX;
                var islandWidth = visibleIslandContent.BoundingRect.Width;
                if (scrollOffset < islandPosition || scrollOffset > islandPosition + islandWidth) continue;
                
                // The test means the scroll offset is past the island's midpoint, and then the
                // next placed island wins. With the island at 0, width 1000 and scroll 600,
                // 600+500=1100 > 1000, so i+1 is returned.
                return i + 1 < islands.Count && _view.IsIslandAligned(i + 1) && scrollOffset + islandWidth / 2f > islandPosition + islandWidth
                    ? i + 1
                    : i;
            }
            
            return 0;
        }

        /// <summary>
        /// Inverse of TrySetIslandOffset. An offset exactly on a shared edge matches the earlier
        /// island with offset 1. On failure, index ends equal to the island count and offset is 0.
        /// </summary>
        public bool TryGetVisibleIslandOffset(out int index, out float offset)
        {
            offset = 0f;

            var scrollOffset = _view.ScrollOffset;
            var islands = _view.Islands;
            for (index = 0; index < _view.Islands.Count; index++)
            {
                if (!_view.IsIslandAligned(index)) continue;

                var visibleIslandContent = islands[index].Content;
                var islandPosition = visibleIslandContent.TransformModel.PositionX;
                var islandWidth = visibleIslandContent.BoundingRect.Width;
                if (scrollOffset < islandPosition || scrollOffset > islandPosition + islandWidth) continue;
                
                offset = (scrollOffset - islandPosition) / islandWidth;
                return true;
            }
            return false;
        }

        public bool TryGetCityBoundsAlignment(int index, int cityIndex, out HorizontalAlignment alignment)
        {
            alignment = default;
            var islandView = _view.Islands[index];
            // An unset slot returns false; an index outside the array or a cityIndex outside
            // Cities throws instead.
            if (islandView == null) return false;

            var cityFocus = islandView.Cities[cityIndex].FocusNode;
            // The city's X in scroll-content space is its position relative to the island content
            // plus the island content's own X.
            var cityContentPosition = cityFocus
                                          .CalculateRelativePosition(islandView.Content)
                                          .X
                                      + islandView.Content.TransformModel.PositionX;

            // Right when the city starts beyond the viewport's right edge, Left when it ends
            // before the left edge. Otherwise alignment stays at its default. The method returns
            // true in all three cases.
            if (_view.ScrollOffset + _view.ViewportWidth < cityContentPosition)
                alignment = HorizontalAlignment.Right;
            else if (_view.ScrollOffset > cityContentPosition + cityFocus.BoundingRect.Width)
                alignment = HorizontalAlignment.Left;
            return true;
        }
    }
}
