/*
 * The base layout node. It has a Position in its parent's client coordinates, a Margin that insets
 * its client area, and child items. Paint fills the whole box, translates the canvas by the
 * margin, paints the client area, and then paints each child translated by its Position,
 * recursively. HitTest and EnumerateActive walk the same tree, converting child rectangles back
 * into this item's coordinates. Each item owns a Cursor bound to itself for laying out its
 * children, and Copy deep-copies the child tree.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace lornerex.App.ReporterEngine
{
    public class Item
    {
        public MM ClientWidth => Position.Width - Margin.TotalWidth;
        public MM ClientHeight => Position.Height - Margin.TotalHeight;
        public Rect Position { get; set; } = new Rect();
        /// <summary>
        /// Created in the constructor with this item as its parent, and never replaced.
        /// </summary>
        public Cursor Cursor { get; }
        public Margin Margin { get; set; } = new Margin();
        public SKColor BackColor { get; set; } = SKColors.Transparent;

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool IsActive { get; set; }
        public SKColor? ActiveColor { get; set; }
        public string? ToolTip { get; set; }
        public bool PreviewOnly { get; set; }

        internal List<Item> Children { get; } = new List<Item>();
        public IReadOnlyList<Item> Items => Children;

        /// <summary>
        /// With activeOnly false, any item matches, so this returns the deepest item under the
        /// point.
        /// </summary>
        public ItemHit? HitTest(MM x, MM y, bool activeOnly = true)
        {
            return HitTest(x, y, item => item.IsActive || !activeOnly);
        }

        /// <summary>
        /// x and y are local to this box, counted from its outer top-left corner, margin included,
        /// and the edges count as inside. Children are checked from last to first, so the one
        /// painted on top wins. Example: margin left 5 and a child at left 10 turn x = 20 into x =
        /// 5 for the child. The returned rect is shifted back by 15.
        /// </summary>
        public ItemHit? HitTest(MM x, MM y, Func<Item, bool> match)
        {
            if (x < 0 || y < 0 || x > Position.Width || y > Position.Height)
                return null;

            MM childX = x - Margin.Left;
            MM childY = y - Margin.Top;

            for (int i = Children.Count - 1; i >= 0; i--)
            {
                var child = Children[i];
                var childHit = child.HitTest(childX - child.Position.Left, childY - child.Position.Top, match);
                if (childHit.HasValue)
                {
                    var rect = childHit.Value.Rect;
                    return new ItemHit(childHit.Value.Item, new Rect(
                        rect.Left + Margin.Left + child.Position.Left,
                        rect.Top + Margin.Top + child.Position.Top,
                        rect.Width,
                        rect.Height));
                }
            }

            if (match(this))
                return new ItemHit(this, new Rect(0, 0, Position.Width, Position.Height));

            return null;
        }

        /// <summary>
        /// Yields this item before its descendants and keeps descending below active items. Each
        /// rect is expressed in this item's coordinates.
        /// </summary>
        public IEnumerable<ItemHit> EnumerateActive()
        {
            if (IsActive)
                yield return new ItemHit(this, new Rect(0, 0, Position.Width, Position.Height));

            foreach (var child in Children)
            {
                foreach (var hit in child.EnumerateActive())
                {
                    var rect = hit.Rect;
                    yield return new ItemHit(hit.Item, new Rect(
                        rect.Left + Margin.Left + child.Position.Left,
                        rect.Top + Margin.Top + child.Position.Top,
                        rect.Width,
                        rect.Height));
                }
            }
        }

        public Item()
        {
            Cursor = new Cursor(this);
        }
        /// <summary>
        /// Keeps whatever Position the item already has.
        /// </summary>
        public void Place(Item item)
        {
            Children.Add(item);
        }
        public void Place(Item item, MM left, MM top)
        {
            item.WithPosition(left, top);
            Children.Add(item);
        }
        /// <summary>
        /// The lowest bottom edge among the children, in client coordinates and without margins. It
        /// is 0 when there are no children.
        /// </summary>
        public virtual MM ContentHeight
        {
            get
            {
                MM r = 0;
                foreach (var c in Children)
                    if (c.Position.Bottom > r) r = c.Position.Bottom;
                return r;
            }
        }
        public virtual MM ContentHeightAvailable => ClientHeight - ContentHeight;
        public void AutoHeight()
        {
            // Example: content 40, top and bottom margins of 5 each, and Spacing 2 give a height
            // of 52.
            Position.Height = ContentHeight + Margin.TotalHeight + Cursor.Spacing;
        }
        protected virtual void PaintBackground(Document doc, SKCanvas c, Rect rect, PaintContext? context = null)
        {
            using (var p = new SKPaint())
            {
                p.Color = BackColor;
                p.IsStroke = false;
                c.DrawRect(rect.ToSKRect(), p);
            }
        }

        protected virtual void PaintClientArea(Document doc, SKCanvas c, Rect rect, PaintContext? context = null)
        {
        }

        /// <summary>
        /// Expects the canvas matrix to already map to this item's outer corner. It receives the
        /// same matrix so that child transforms can be built from it. Items marked PreviewOnly are
        /// skipped unless the context is a preview.
        /// </summary>
        public void Paint(Document doc, SKCanvas c, SKMatrix matrix, PaintContext? context = null)
        {
            if (PreviewOnly && (context == null || !context.IsPreview))
                return;

            // Background به‌صورت مطلق (بدون ضرب شدن در Padding والد)
            var backRect = new Rect(0, 0, Position.Width, Position.Height);
            PaintBackground(doc, c, backRect, context);

            // Active background
            if (context != null && context.ActiveHighlights && IsActive)
            {
                var color = ActiveColor ?? context.ActiveColor;
                // The hovered item is drawn with HoverAlpha, and every other active item with
                // ActiveAlpha.
                var alpha = ReferenceEquals(context.HoverItem, this) ? context.HoverAlpha : context.ActiveAlpha;
                using (var p = new SKPaint { IsStroke = false, Color = color.WithAlpha(alpha) })
                {
                    c.DrawRect(backRect.ToSKRect(), p);
                }
            }

            // اعمال Padding
            matrix = matrix.PreConcat(SKMatrix.CreateTranslation(Margin.Left.Points, Margin.Top.Points));
            c.SetMatrix(matrix);

            // ناحیه کلاینت
            var clientRect = new Rect(0, 0, ClientWidth, ClientHeight);
            PaintClientArea(doc, c, clientRect, context);

            // فرزندان
            foreach (var item in Children)
            {
                // Each child's matrix is built from this item's matrix, not from the canvas, so a
                // child's own changes to the canvas do not carry over to its siblings.
                var m = matrix.PreConcat(SKMatrix.CreateTranslation(item.Position.Left.Points, item.Position.Top.Points));
                c.SetMatrix(m);
                item.Paint(doc, c, m, context);
            }
        }
        internal virtual void LayoutChanged()
        {
        }
        public Item Copy()
        {
            // The runtime type must have a parameterless constructor. The copy gets a fresh Cursor
            // with default style, because CopyTo does not copy cursor state.
            Item r = Activator.CreateInstance(GetType()) as Item ?? throw new InvalidOperationException("Cannot create instance of " + GetType().Name);
            CopyTo(r);
            return r;
        }
        /// <summary>
        /// Subclasses override this to copy their own fields after calling the base method.
        /// Children are copied recursively.
        /// </summary>
        protected virtual void CopyTo(Item target)
        {
            target.Position = Position.Copy();
            target.Margin = Margin.Copy();
            target.BackColor = BackColor;
            target.Name = Name;
            target.Tag = Tag;
            target.IsActive = IsActive;
            target.ActiveColor = ActiveColor;
            target.ToolTip = ToolTip;
            target.PreviewOnly = PreviewOnly;
            foreach (var i in Children)
                target.Children.Add(i.Copy());
        }
    }
}
