namespace lornerex.App.UI
{
    // Setup forms with per-corner rounding, a dash gap, a padding metric and flow wrapping.
    public partial class uiObjectSetupBase<T>
    {
        /// <summary>
        /// Radii per corner; Rounding takes the largest so that the rounded paths are used.
        /// </summary>
        public T Rounding(float leftTop, float rightTop, float rightBottom, float leftBottom)
        {
            parent.RoundingCorners = new[] { new SkiaSharp.SKPoint(leftTop, leftTop), new SkiaSharp.SKPoint(rightTop, rightTop), new SkiaSharp.SKPoint(rightBottom, rightBottom), new SkiaSharp.SKPoint(leftBottom, leftBottom) };
            parent.Rounding = System.Math.Max(System.Math.Max(leftTop, rightTop), System.Math.Max(rightBottom, leftBottom));
            return (T)this;
        }
        public T BorderDash(float dash, float gap) { parent.BorderDash = dash; parent.BorderDashGap = gap; return (T)this; }
        /// <summary>
        /// Flow layout whose items wrap to a new line when they do not fit (wrap = true, the plain
        /// Layout_Flow's behaviour) or stay on one line but at explicit breaks (wrap = false).
        /// </summary>
        public T Layout_Flow(bool wrap, uiAlign? align = null, uiAlign? valign = null) { Layout_Flow(align, valign); parent.LayoutBehavior.Flow.Wrap = wrap; parent.Invalidate_Layout(); return (T)this; }
    }

    /// <summary>
    /// Padding given as left, top, right and bottom.
    /// </summary>
    public class uiMetric : uiThickness
    {
        public uiMetric(float left, float top, float right, float bottom) : base(left, top, right, bottom) { }
    }
}
