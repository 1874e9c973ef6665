/*
 * Table that behaves as a carousel: each visible item is scaled down, shifted and given a lower
 * draw order the farther its centre lies from the viewport centre, and paddings let the first and
 * last item scroll to the centre. Scale setters and viewport changes recompute the distance
 * divisor. Content and viewport changes recompute the paddings. Each content update applies scale,
 * position and draw order to the visible items' views. A touch that goes down and up on the same
 * index scrolls that item to the centre.
 */
using System;
using System.Linq;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets.Nodes
{
    public class CarouselTableNode : TableNode
    {
        /// <summary>
        /// Makes the fractional scale survive the int cast; with 5 visible items at scale 0.85 the
        /// order is (int)(5*100*0.85) = 425, so nearer, larger items draw above farther ones.
        /// </summary>
        private const int DrawOrderMultiplier = 100;

        /// <summary>
        /// Returned by GetCenteredIndex when no item is close enough to the centre.
        /// </summary>
        private static readonly Index InvalidIndex = new Index(-1, -1);

        private float _sideItemScale;
        private float _centerItemScale;
        private float _multiplier;
        /// <summary>
        /// Index of the last touch down; compared on touch up, and cleared by IgnoreAutoScroll and
        /// ScrollTo(Index).
        /// </summary>
        private Index? _lastTouchedIndex;

        public CarouselTableNode(Game game, IDataViewBinding binding = null, int capacity = 0) : base(game, binding,
            capacity)
        {
            SideItemScale = 0.7f;
            CenterItemScale = 1.0f;
        }

        public float SideItemScale
        {
            get { return _sideItemScale; }
            set
            {
                _sideItemScale = value;
                RecalculateMultiplier();
            }
        }

        public float CenterItemScale
        {
            get { return _centerItemScale; }
            set
            {
                _centerItemScale = value;
                RecalculateMultiplier();
            }
        }

        private Vector2D ContentCenter
        {
            get
            {
                return new Vector2D(ContentOffset.X + ViewportSize.Width / 2f, ContentOffset.Y + ViewportSize.Height / 2f);
            }
        }

        /// <summary>
        /// Each padding is half the viewport minus the end item's size, so that item can sit
        /// centred; e.g. viewport 600 with a first item of 200 gives (600-200)/2 = 200. Integer
        /// division drops an odd remainder.
        /// </summary>
        internal static (int, int) CalculateSizeByViewport(int viewportSize, Func<int, int> getItemSizeFunc, int itemsCount)
        {
            var topPadding = (viewportSize - getItemSizeFunc(0)) / 2;
            var bottomPadding = (viewportSize - getItemSizeFunc(itemsCount - 1)) / 2;
            return (topPadding, bottomPadding);
        }

        /// <summary>
        /// Returns the item under the viewport centre only if a box of (1 - maxDeviation) times its
        /// size, centred on that point, fits inside it; with maxDeviation 0.2 and a 100-wide item
        /// the 80-wide box fits only when the centre is within 10 of the item's centre.
        /// </summary>
        public Index GetCenteredIndex(float maxDeviation)
        {
            var centerContentPoint = ContentCenter;
            var index = DataModel.Index(RowAt((int)centerContentPoint.Y), ColumnAt((int)centerContentPoint.X));

            if (!index.IsValid)
                return InvalidIndex;

            var indexRect = VisualRect(index);

            var k = 1 - maxDeviation;
            var paddingRect = new RectangleF(
                centerContentPoint.X - indexRect.Width * k / 2,
                centerContentPoint.Y - indexRect.Height * k / 2,
                indexRect.Width * k,
                indexRect.Height *   k);
            
            if(!indexRect.Contain(paddingRect))
                return InvalidIndex;

            return index;
        }

        /// <summary>
        /// Scrolls through the base overload to the offset that centres the item, clearing any
        /// pending touch index first.
        /// </summary>
        public void ScrollTo(Index index)
        {
            IgnoreAutoScroll();
            ScrollTo(CalculateIndexOffset(index));
        }

        /// <summary>
        /// Jumps straight to the centring offset by setting ContentOffset, without the base scroll
        /// call.
        /// </summary>
        public void Center(Index index)
        {
            ContentOffset = CalculateIndexOffset(index);
        }

        public void IgnoreAutoScroll()
        {
            _lastTouchedIndex = null;
        }

        protected override void DoIndexTouch(Index index)
        {
            base.DoIndexTouch(index);

            _lastTouchedIndex = index;
        }

        protected override void DoIndexTouchUp(Index index)
        {
            base.DoIndexTouchUp(index);

            // Only a touch up on the index of the last touch down scrolls it to the centre;
            // IgnoreAutoScroll in between cancels this.
            if (_lastTouchedIndex.HasValue && _lastTouchedIndex.Value == index)
                ScrollTo(index);
        }

        /// <summary>
        /// Paddings depend on the end item sizes, so they follow every content size change.
        /// </summary>
        protected override void ContentChanging(in Size size)
        {
            base.ContentChanging(in size);
            UpdatePaddings();
        }

        /// <summary>
        /// Both the scale divisor and the paddings depend on the viewport size.
        /// </summary>
        protected override void ViewPortChanging(in Size size)
        {
            base.ViewPortChanging(in size);
            RecalculateMultiplier();
            UpdatePaddings();
        }

        protected override void EndUpdateContent()
        {
            base.EndUpdateContent();

            var centerPoint = ContentCenter;
            var visibleIndices = VisibleIndexes();

            foreach (var visualIndex in visibleIndices)
            {
                var rect = visualIndex.VisualRect;
                var elemCenter = new Vector2D(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                var distance = Vector2D.Distance(centerPoint, elemCenter);
                // Scale drops linearly with distance: a viewport of 800x600 has half-diagonal 500,
                // so with scales 1.0 and 0.7 the divisor is 500/0.3 ≈ 1667 and an item 250 away
                // gets 1.0 - 0.15 = 0.85. Items beyond the half-diagonal shrink below
                // SideItemScale.
                var scale = CenterItemScale - distance / _multiplier;
                var newScale = new Vector2D(scale, scale);
                // Shifts the position by half the size the scale removes, e.g. 7.5% of width and
                // height at scale 0.85.
                var deltaToCenter = (1 - scale) / 2;
                var newPosition = new Vector2D(rect.X + rect.Width * deltaToCenter, rect.Y + rect.Height * deltaToCenter);
                var newOrder = (int) (visibleIndices.Count * DrawOrderMultiplier * scale);

                // First throws if a visible index has no entry in CurrentVisibleItems.
                foreach (var view in CurrentVisibleItems.First(it => it.Index == visualIndex.Index).ScrollItem.Views)
                {
                    view.TransformModel.Scale = newScale;
                    view.TransformModel.Position = newPosition;
                    view.DrawOrder = newOrder;
                }
            }
        }

        /// <summary>
        /// Divisor is the viewport half-diagonal over the scale range; if both scales are equal the
        /// float division yields infinity and every item keeps CenterItemScale.
        /// </summary>
        private void RecalculateMultiplier()
        {
            var visualCenter = new Vector2D(ViewportSize.Width / 2f, ViewportSize.Height / 2f);
            _multiplier = Vector2D.Distance(visualCenter, Vector2D.Zero) /
                          (CenterItemScale - SideItemScale);
        }

        /// <summary>
        /// Rows and columns are padded alike, so the end rows and columns can both be centred.
        /// </summary>
        private void UpdatePaddings()
        {
            int topPadding;
            int bottomPadding;
            (topPadding, bottomPadding) = CalculateSizeByViewport(ViewportSize.Height, RowHeight, DataModel.RowsCount);

            int leftPadding;
            int rightPadding;
            (leftPadding, rightPadding) = CalculateSizeByViewport(ViewportSize.Width, ColumnWidth, DataModel.ColumnsCount);

            SetPadding(topPadding, leftPadding, bottomPadding, rightPadding);
        }

        private Vector2D CalculateIndexOffset(Index index)
        {
            var indexRect = VisualRect(index);
            // E.g. an item at X 1000 and 200 wide in an 800-wide viewport gives 1000 - (800-200)/2
            // = 700.
            var newContentOffsetX = indexRect.X - (ViewportSize.Width - indexRect.Width) / 2;
            var newContentOffsetY = indexRect.Y - (ViewportSize.Height - indexRect.Height) / 2;
            return new Vector2D(newContentOffsetX, newContentOffsetY);
        }
    }
}
