/*
 * Lays out child objects at fixed positions taken from each child's AbsoluteX and AbsoluteY.
 * Measure and Apply both go through Calculate. Measure only measures the children, while Apply
 * measures them again against the final size and places each one at the parent's offset plus its
 * own position. Both return the right and bottom edges of the children's union as the content
 * size.
 */
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace lornerex.App.UI
{
    internal class uiLayoutManager_Absolute : uiLayoutManager
    {
        private static SKRect Calculate(IEnumerable<uiObject> objects, float offsetX, float offsetY,
            uiSizeConstraint availableWidth, uiSizeConstraint availableHeight, bool placeItems)
        {
            // This flag is set once the first visible child has seeded bounds, and later children
            // only widen them. If every child is hidden, bounds stays all zero and the size is 0 x
            // 0.
            bool first = false;
            SKRect bounds = new SKRect();

            foreach (var ob in objects)
            {
                if (!ob.IsVisible)
                    continue;

                var obX = ob.LayoutBehavior.AbsoluteX;
                var obY = ob.LayoutBehavior.AbsoluteY;

                // Each child gets only the space to the right of and below its position, and the
                // Auto flag is kept. For example, width 300 with AbsoluteX 100 leaves 200.
                var newAvailableWidth = availableWidth.Value - obX;
                var newAvailableHeight = availableHeight.Value - obY;

                var obSize = ob.Measure(new uiSizeConstraint(newAvailableWidth, availableWidth.Auto),
                    new uiSizeConstraint(newAvailableHeight, availableHeight.Auto));

                if (placeItems)
                    ob.Place(offsetX + obX, offsetY + obY, obSize.Width, obSize.Height);

                if (first == false)
                {
                    bounds.Left = obX;
                    bounds.Top = obY;
                    bounds.Right = obX + obSize.Width;
                    bounds.Bottom = obY + obSize.Height;
                    first = true;
                }
                else
                {
                    if (obX < bounds.Left) bounds.Left = obX;
                    if (obY < bounds.Top) bounds.Top = obY;
                    if (obX + obSize.Width > bounds.Right) bounds.Right = obX + obSize.Width;
                    if (obY + obSize.Height > bounds.Bottom) bounds.Bottom = obY + obSize.Height;
                }
            }

            return bounds;
        }

        public override uiMeasureResult Measure(uiObject parent, IEnumerable<uiObject> objects,
            uiLayoutSettings layoutSettings,
            uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
        {
            if (objects == null || objects.Any() == false)
                return new uiMeasureResult(0, 0, -1);

            // Bounds are in the children's own coordinates, so Right and Bottom measure from the
            // parent's origin and include any gap before the nearest child.
            var bounds = Calculate(objects, 0, 0, availableWidth, availableHeight, false);
            return new uiMeasureResult(bounds.Right, bounds.Bottom, -1);
        }

        public override uiMeasureResult Apply(uiObject parent, IEnumerable<uiObject> objects,
            uiLayoutSettings layoutSettings,
            float offsetX, float offsetY, float width, float height)
        {
            if (objects == null || objects.Any() == false)
                return new uiMeasureResult(0, 0, -1);

            // The final size is passed as fixed constraints (Auto false), so children are measured
            // against it before they are placed.
            var bounds = Calculate(objects, offsetX, offsetY,
                new uiSizeConstraint(width, false), new uiSizeConstraint(height, false), true);
            return new uiMeasureResult(bounds.Right, bounds.Bottom, -1);
        }
    }
}
