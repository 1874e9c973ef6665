/*
 * Text box item that wraps its text with TextWrapping.Wrap and paints the resulting lines with
 * horizontal and vertical alignment. RecalculateLayout runs on construction with a font, on every
 * LayoutChanged and after copying. It derives the width and height limits from Position, Margin
 * and MaxHeight and, depending on AutoSize, resizes the item from the wrap result. Painting
 * replaces %Page% and %Count% with the document's current page number and page count when
 * placeholders are enabled. It also records each line's horizontal offset on the line.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public class TextItem : Item {
        internal string Text { get; set; } = string.Empty;

        internal SKFont Font { get; set; } = new SKFont();
        internal float LineHeightMultiplier { get; set; } = 1.0f;

        internal Align HorizontalAlignment { get; set; }
        internal Align VerticalAlignment { get; set; }

        internal SKColor TextColor { get; set; } = SKColors.Black;
        internal bool SingleLine { get; set; }
        internal bool Hyphenate { get; set; }

        /// <summary>
        /// Left at the maximum float value, this means no height limit.
        /// </summary>
        internal MM MaxHeight { get; set; } = float.MaxValue;
        internal AutoSizeMode AutoSize { get; set; }

        internal TextWrapResult WrapResult { get; private set; }
        /// <summary>
        /// Before the first layout WrapResult is null and this yields an empty array, so painting
        /// draws nothing.
        /// </summary>
        internal TextLine[] Lines => WrapResult?.Lines ?? System.Array.Empty<TextLine>();
        internal bool EnablePlaceholders { get; set; }

        /// <summary>
        /// The parameterless constructor does not wrap, so the item stays empty until a layout
        /// change runs RecalculateLayout.
        /// </summary>
        public TextItem() {

        }
        /// <summary>
        /// All formatting is reset to defaults and the text is wrapped at once, so Lines is ready
        /// after construction.
        /// </summary>
        public TextItem(SKFont font, string text = null) {
            Font = font;
            Text = text ?? string.Empty;
            LineHeightMultiplier = 1.0f;
            HorizontalAlignment = Align.Start;
            VerticalAlignment = Align.Start;
            TextColor = SKColors.Black;
            SingleLine = false;
            MaxHeight = float.MaxValue;
            AutoSize = AutoSizeMode.None;
            RecalculateLayout();
        }


        /// <summary>
        /// With AutoSize None or Height, a positive width minus the margin limits line width; width
        /// 50 with margin width 10 allows 40, measured in points. A width that is zero, or fully
        /// used up by the margin, means no limit. HeightAndWidth never limits width, so each
        /// paragraph ends up on one line.
        /// </summary>
        internal void RecalculateLayout() {
            float maxWidthPoints = float.MaxValue;
            float maxHeightPoints = MaxHeight.Points;

            switch (AutoSize) {
                case AutoSizeMode.None:
                    if (Position.Width.Points > 0) {
                        float available = Position.Width.Points - Margin.TotalWidth.Points;
                        maxWidthPoints = available > 0 ? available : float.MaxValue;
                    }
                    break;
                case AutoSizeMode.Height:
                    if (Position.Width.Points > 0) {
                        float available = Position.Width.Points - Margin.TotalWidth.Points;
                        maxWidthPoints = available > 0 ? available : float.MaxValue;
                    }
                    break;
                case AutoSizeMode.HeightAndWidth:
                    maxWidthPoints = float.MaxValue;
                    break;
            }

            // A finite MaxHeight minus the vertical margin limits the lines, clamped at 0; Wrap
            // still keeps at least one line.
            if (MaxHeight.Points < float.MaxValue) {
                float available = MaxHeight.Points - Margin.TotalHeight.Points;
                maxHeightPoints = available > 0 ? available : 0;
            }

            // Wrap
            WrapResult = TextWrapping.Wrap(Font, Text, maxWidthPoints, maxHeightPoints,
                                            LineHeightMultiplier, SingleLine, "...", Hyphenate);

            // With None the wrap result does not resize the item; Height sets only the height, and
            // HeightAndWidth also sets the width to the widest line plus the margin.
            switch (AutoSize) {
                case AutoSizeMode.Height:
                    Position.Height = MM.FromPoints(WrapResult.TotalHeight) + Margin.TotalHeight;
                    break;
                case AutoSizeMode.HeightAndWidth:
                    Position.Width = MM.FromPoints(WrapResult.TotalWidth) + Margin.TotalWidth;
                    Position.Height = MM.FromPoints(WrapResult.TotalHeight) + Margin.TotalHeight;
                    break;
            }
        }

        protected override void PaintClientArea(Document doc, SKCanvas c, Rect rect, PaintContext context = null) {
            base.PaintClientArea(doc, c, rect, context); // clear background
            if (string.IsNullOrEmpty(Text) || Lines.Length == 0)
                return;
            using (var paint = new SKPaint { Color = TextColor, IsAntialias = true }) {
                // The same formula as in Wrap, so painted line spacing matches the wrapped height;
                // Skia's ascent is negative, so descent minus ascent is the full font height.
                float lineHeight = (Font.Metrics.Descent - Font.Metrics.Ascent) * LineHeightMultiplier;
                SKRect r = rect.ToSKRect();

                float totalTextHeight = Lines.Length * lineHeight;
                // Subtracting the negative ascent moves the first baseline down so the glyph tops
                // touch the rect top.
                float y = r.Top - Font.Metrics.Ascent;

                // When the text is taller than the rect, the Center and End offsets are negative
                // and lift lines above the top edge.
                if (VerticalAlignment == Align.Center)
                    y += (r.Height - totalTextHeight) / 2;
                else if (VerticalAlignment == Align.End)
                    y += r.Height - totalTextHeight;

                for (int i = 0; i < Lines.Length; i++) {
                    TextLine line = Lines[i];
                    float baseline = y + i * lineHeight;

                    // P L A C E H O L D E R S
                    string text = line.Text;
                    // Placeholders are replaced at paint time, after wrapping, so line breaks were
                    // measured with the placeholder text while alignment uses the width of the
                    // replaced text.
                    if (EnablePlaceholders) {
                        text = text
                        .Replace("%Page%", doc.PrintingPageNumber.ToString())
                        .Replace("%Count%", doc.PrintingPagesCount.ToString());
                    }

                    float lineWidth = Font.MeasureText(text, paint);
                    float startX = r.Left;

                    if (HorizontalAlignment == Align.Center)
                        startX += (r.Width - lineWidth) / 2;
                    else if (HorizontalAlignment == Align.End)
                        startX += r.Width - lineWidth;

                    // for underline and strikethrough
                    line.PaintXOffset = startX - r.Left;
                    c.DrawText(text, startX, baseline, Font, paint);
                }
            }
        }

        internal override void LayoutChanged() {
            base.LayoutChanged();
            // Re-wrapping runs after the base layout so it sees the updated Position and Margin.
            RecalculateLayout();
        }

        protected override void CopyTo(Item target) {
            base.CopyTo(target);
            if (target is TextItem textItem) {
                textItem.Text = Text;
                textItem.Font = Font; // shared
                textItem.LineHeightMultiplier = LineHeightMultiplier;
                textItem.HorizontalAlignment = HorizontalAlignment;
                textItem.VerticalAlignment = VerticalAlignment;
                textItem.TextColor = TextColor;
                textItem.SingleLine = SingleLine;
                textItem.Hyphenate = Hyphenate;
                textItem.MaxHeight = MaxHeight;
                textItem.AutoSize = AutoSize;
                textItem.EnablePlaceholders = EnablePlaceholders;
                // The wrap result is not copied; the target re-wraps with its own position and
                // margin.
                textItem.RecalculateLayout();
            }
        }
    }
}
