/*
 * ItemHit pairs a found item with its rectangle, expressed in the coordinates of the item where
 * the search started. The fluent extension methods set the interaction properties and return the
 * same instance typed as T, so a chain started on a subclass keeps its concrete type.
 */
namespace lornerex.App.ReporterEngine
{
    public readonly struct ItemHit
    {
        public Item Item { get; }
        public Rect Rect { get; }

        public ItemHit(Item item, Rect rect)
        {
            Item = item;
            Rect = rect;
        }
    }

    public static class ItemInteractionFluent
    {
        public static T WithName<T>(this T item, string name) where T : Item
        {
            item.Name = name;
            return item;
        }

        public static T WithTag<T>(this T item, object tag) where T : Item
        {
            item.Tag = tag;
            return item;
        }

        public static T WithActive<T>(this T item, bool active = true) where T : Item
        {
            item.IsActive = active;
            return item;
        }

        /// <summary>
        /// Marks the item active and always overwrites Tag, setting it to null when no tag is
        /// given.
        /// </summary>
        public static T WithActive<T>(this T item, string name, object? tag = null) where T : Item
        {
            item.Name = name;
            item.Tag = tag;
            item.IsActive = true;
            return item;
        }

        /// <summary>
        /// Also sets the item's own highlight color, which takes priority over
        /// PaintContext.ActiveColor.
        /// </summary>
        public static T WithActive<T>(this T item, string name, SkiaSharp.SKColor color, object? tag = null) where T : Item
        {
            item.Name = name;
            item.Tag = tag;
            item.IsActive = true;
            item.ActiveColor = color;
            return item;
        }

        /// <summary>
        /// Passing null makes the item fall back to the context's ActiveColor when it is painted.
        /// </summary>
        public static T WithActiveColor<T>(this T item, SkiaSharp.SKColor? color) where T : Item
        {
            item.ActiveColor = color;
            return item;
        }

        public static T WithToolTip<T>(this T item, string? text) where T : Item
        {
            item.ToolTip = text;
            return item;
        }

        /// <summary>
        /// Item.Paint skips such items whenever the context is null or is not a preview.
        /// </summary>
        public static T WithPreviewOnly<T>(this T item, bool previewOnly = true) where T : Item
        {
            item.PreviewOnly = previewOnly;
            return item;
        }
    }
}
