/*
 * Extension setters for LineItem. Colour and style only change painting, so they assign without a
 * layout pass. The thickness setters call LayoutChanged, which resizes the item's height, but only
 * when the new value differs by more than 0.001 points. The thin, normal and thick presets pass
 * 0.5, 1 and 2 through the float overload.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public static class LineItemFluent {
        public static T WithColor<T>(this T item, SKColor color) where T : LineItem {
            item.Color = color;
            return item;
        }

        public static T WithStyle<T>(this T item, LineItemStyle style) where T : LineItem {
            item.Style = style;
            return item;
        }

        public static T WithLineHeight<T>(this T item, MM height) where T : LineItem {
            // Comparing in points with a small tolerance avoids a relayout when the value has not
            // really changed.
            if (System.Math.Abs(item.LineHeight.Points - height.Points) > 0.001f) {
                item.LineHeight = height;
                item.LayoutChanged();
            }
            return item;
        }

        public static T WithLineHeight<T>(this T item, float height) where T : LineItem {
            // The float goes through MM's explicit conversion before the comparison, so both
            // overloads compare the same kind of value.
            MM height1 = (MM)height;
            if (System.Math.Abs(item.LineHeight.Points - height1.Points) > 0.001f) {
                item.LineHeight = height1;
                item.LayoutChanged();
            }
            return item;
        }

        public static T WithThinLine<T>(this T item) where T : LineItem {
            // The literals bind to the float overload, not the MM one.
            return item.WithLineHeight(0.5f);
        }

        public static T WithNormalLine<T>(this T item) where T : LineItem {
            return item.WithLineHeight(1f);
        }

        public static T WithThickLine<T>(this T item) where T : LineItem {
            return item.WithLineHeight(2f);
        }
    }
}
