/*
 * Paints a horizontal rule that fills its client rectangle, either as a solid rectangle or as a
 * dotted stroke. LayoutChanged forces the item's height to margin plus LineHeight, so the painted
 * thickness always equals LineHeight. CopyTo carries the style, colour and thickness over to
 * copies.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public class LineItem : Item {
        public LineItemStyle Style { get; set; }
        public SKColor Color { get; set; } = SKColors.Black;
        public MM LineHeight { get; set; } = 0.5f;

        public LineItem() { }
        /// <summary>
        /// Takes the parent's client width for its own width but does not place the line inside the
        /// parent.
        /// </summary>
        public LineItem(Item parent) {
            Position.Width = parent.ClientWidth;
        }

        protected override void PaintClientArea(Document doc, SKCanvas c, Rect rect, PaintContext context = null) {
            base.PaintClientArea(doc, c, rect, context);
            SKRect r = rect.ToSKRect();
            using (SKPaint p = new SKPaint()) {
                p.Color = Color;

                // Dash length equals the thickness and the gap is twice it (2 thick gives 2 on, 4
                // off). The stroke runs along the vertical middle, so it covers the full rect
                // height.
                if (Style == LineItemStyle.Dotted) {
                    p.IsStroke = true;
                    p.StrokeWidth = r.Height;
                    float[] intervals = { r.Height, r.Height * 2 };
                    p.PathEffect = SKPathEffect.CreateDash(intervals, 0);
                    float y = r.Top + r.Height / 2f;
                    c.DrawLine(r.Left, y, r.Right, y, p);
                }
                else {
                    p.IsStroke = false;
                    c.DrawRect(r, p);
                }
            }
        }

        internal override void LayoutChanged() {
            base.LayoutChanged();
            // Runs after the base layout and overrides any height set earlier; a margin total
            // height of 2 with LineHeight 0.5 gives a height of 2.5.
            Position.Height = Margin.TotalHeight + LineHeight;
        }

        protected override void CopyTo(Item target) {
            base.CopyTo(target);
            // Style is copied along with the other line settings.
            if (target is LineItem lineItem) {
                lineItem.Style = Style;
                lineItem.Color = Color;
                lineItem.LineHeight = LineHeight;
            }
        }
    }
}
