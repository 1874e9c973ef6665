/*
 * Options for one paint pass: the target, whether active items are highlighted, the highlight
 * colors and alphas, and the hovered item. Print and Preview return a new instance on every
 * access, so changes made to one never affect another pass.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine
{
    public class PaintContext
    {
        public PaintTarget Target { get; set; }
        public bool IsPreview => Target == PaintTarget.Preview;

        public bool ActiveHighlights { get; set; }

        public SKColor ActiveColor { get; set; } = SKColors.Orange;
        /// <summary>
        /// These alphas are out of 255, so 25 is about 10% opacity and the hover value of 50 about
        /// 20%.
        /// </summary>
        public byte ActiveAlpha { get; set; } = 25;
        public byte HoverAlpha { get; set; } = 50;
        public Item? HoverItem { get; set; }
        public bool FastDraw { get; set; }

        public static PaintContext Print =>
            new PaintContext
            {
                Target = PaintTarget.Print
            };

        /// <summary>
        /// Only this preset turns on active highlights and lets PreviewOnly items paint.
        /// </summary>
        public static PaintContext Preview =>
            new PaintContext
            {
                Target = PaintTarget.Preview,
                ActiveHighlights = true
            };
    }
}
