/*
 * Extension setters for TextItem. Setters for values that change wrapping (text, font, single
 * line, hyphenation, line height multiplier, auto-size) call LayoutChanged only when the value
 * actually changes. That call re-wraps the text and may resize the item. Placeholder, alignment
 * and colour setters only affect painting, so they assign without a layout pass.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public static class TextItemFluent {
        public static T WithText<T>(this T item, string text) where T : TextItem {
            // Null is stored as an empty string, but it never equals the current text, so passing
            // null always triggers a relayout even when the text is already empty.
            if (item.Text != text) {
                item.Text = text ?? string.Empty;
                item.LayoutChanged();
            }
            return item;
        }

        public static T WithPlaceholders<T>(this T item, bool enabled) where T : TextItem {
            item.EnablePlaceholders = enabled;
            return item;
        }

        public static T WithFont<T>(this T item, SKFont font) where T : TextItem {
            // Fonts are compared by reference, so an equivalent but different SKFont instance
            // still triggers a relayout.
            if (item.Font != font) {
                item.Font = font;
                item.LayoutChanged();
            }
            return item;
        }

        /// <summary>
        /// The vertical value defaults to Start, so a call without it resets any earlier vertical
        /// alignment.
        /// </summary>
        public static T WithAlignment<T>(this T item, Align alignment, Align vertical = Align.Start) where T : TextItem {
            item.HorizontalAlignment = alignment;
            item.VerticalAlignment = vertical;
            return item;
        }

        public static T WithTextColor<T>(this T item, SKColor color) where T : TextItem {
            item.TextColor = color;
            return item;
        }

        public static T WithSingleLine<T>(this T item, bool singleLine = true) where T : TextItem {
            if (item.SingleLine != singleLine) {
                item.SingleLine = singleLine;
                item.LayoutChanged();
            }
            return item;
        }

        public static T WithHyphenate<T>(this T item, bool hyphenate = true) where T : TextItem {
            if (item.Hyphenate != hyphenate) {
                item.Hyphenate = hyphenate;
                item.LayoutChanged();
            }
            return item;
        }

        public static T WithLineHeight<T>(this T item, float multiplier) where T : TextItem {
            // This sets the multiplier used in the line-height formula, not an absolute height;
            // the tolerance skips relayout for negligible differences.
            if (System.Math.Abs(item.LineHeightMultiplier - multiplier) > 0.001f) {
                item.LineHeightMultiplier = multiplier;
                item.LayoutChanged();
            }
            return item;
        }

        /// <summary>
        /// The layout pass runs at once, so switching to Height or HeightAndWidth resizes the item
        /// immediately.
        /// </summary>
        public static T WithAutoSize<T>(this T item, AutoSizeMode mode) where T : TextItem {
            if (item.AutoSize != mode) {
                item.AutoSize = mode;
                item.LayoutChanged();
            }
            return item;
        }
    }
}
