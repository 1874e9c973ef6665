/*
 * Extension setters for an item's position, size, background colour and margin, each returning the
 * same item typed as T so calls chain on subclasses. Every setter that touches geometry or margin
 * finishes with LayoutChanged, so subclasses that override it (text re-wrapping, line height)
 * recompute straight away. WithBackColor only affects painting and skips the layout pass.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public static class ItemFluent {
        /// <summary>
        /// Replaces the whole Position object, unlike the other overloads, which edit the existing
        /// Position in place.
        /// </summary>
        public static T WithPosition<T>(this T item, Rect targetRect) where T : Item {
            item.Position = targetRect.Copy();
            item.LayoutChanged();
            return item;
        }

        /// <summary>
        /// Only Left and Top change; the current Width and Height are kept.
        /// </summary>
        public static T WithPosition<T>(this T item, MM left, MM top) where T : Item {
            item.Position.Left = left;
            item.Position.Top = top;
            item.LayoutChanged();
            return item;
        }

        public static T WithPosition<T>(this T item, MM left, MM top, MM width, MM height) where T : Item {
            item.Position.Left = left;
            item.Position.Top = top;
            item.Position.Width = width;
            item.Position.Height = height;
            item.LayoutChanged();
            return item;
        }

        public static T WithSize<T>(this T item, MM width, MM height) where T : Item {
            item.Position.Width = width;
            item.Position.Height = height;
            item.LayoutChanged();
            return item;
        }

        /// <summary>
        /// Subclasses may override the result in LayoutChanged; LineItem, for example, resets
        /// Height there, so WithHeight on a line has no lasting effect.
        /// </summary>
        public static T WithWidth<T>(this T item, MM width) where T : Item {
            item.Position.Width = width;
            item.LayoutChanged();
            return item;
        }

        public static T WithHeight<T>(this T item, MM height) where T : Item {
            item.Position.Height = height;
            item.LayoutChanged();
            return item;
        }

        public static T WithBackColor<T>(this T item, SKColor color) where T : Item {
            item.BackColor = color;
            return item;
        }
        public static T WithMargin<T>(this T item, Margin margin) where T : Item {
            // A null margin resets to a new default Margin instead of leaving the property null.
            item.Margin = margin?.Copy() ?? new Margin();
            item.LayoutChanged();
            return item;
        }

        /// <summary>
        /// Each margin overload replaces the Margin object outright, so no side of the previous
        /// margin carries over.
        /// </summary>
        public static T WithMargin<T>(this T item, MM all) where T : Item {
            item.Margin = new Margin(all);
            item.LayoutChanged();
            return item;
        }

        public static T WithMargin<T>(this T item, MM horizontal, MM vertical) where T : Item {
            item.Margin = new Margin(horizontal, vertical);
            item.LayoutChanged();
            return item;
        }

        public static T WithMargin<T>(this T item, MM left, MM top, MM right, MM bottom) where T : Item {
            item.Margin = new Margin(left, top, right, bottom);
            item.LayoutChanged();
            return item;
        }
    }
}
